using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Security;
using Common.Logging;
using Newtonsoft.Json;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Envers;
using NHibernate.Envers.Query;
using NHibernate.Envers.Query.Criteria;
using NHibernate.Impl;
using NHibernate.Linq;
using Pleasant;
using Pleasant.Activation;
using MelveTec;
using MelveTec.Auditing;
using BeltaTor;
using Pleasant.Licensing;
using Pleasant.Net.Mail;
using Pleasant.Processing;
using Pleasant.Templating;
using BelriZo.Business.AccessVerification;
using BelriZo.Business.Activation;
using BelriZo.Business.Data;
using Pleasant.VirtualFileSystem;
using QueryParam = MelveTec.QueryParam;
using BeltaTor.Localization;
#if WPF
using Pleasant.Registry;
#endif

namespace BelriZo.Business
{
  public partial class BelriZoBusinessLayer : IBelriZoBusinessLayer
  {
    private IEnumerable<Revision<ICustomField>> GetCustomFieldRevisions(Guid credentialId, long revisionNumber, BelriZoDataContext dataContext)
      {
            using (var scope = new DataScope())
            {
              if (!_accessVerifier.UserHasPermissionOnObject(dataContext.CurrentUser, credentialId,
                  p => p.ViewEntryHistory))
                throw new BLFaultExceptionAccessDenied(
                  string.Format(
                    "Access denied. <{0}> does not have permission to view history for credential with id <{1}>",
                    dataContext.CurrentUser.UserName, credentialId));
              List<Revision<ICustomField>> revisions =
                scope.Repository.RevisionsForTypeQuery<ICustomField>(false, true)
                  .Add(AuditEntity.RelatedId("CredentialObject").Eq(credentialId))
                  .Add(AuditEntity.RevisionNumber().Le(revisionNumber))
                  .GetResultsAsRevisions<ICustomField>().ToList();
              IList<Guid> deletedCustomFieldRevisionIds = scope.Repository.RevisionsForTypeQuery<ICustomField>(false, true)
                  .Add(AuditEntity.RelatedId("CredentialObject").Eq(null))
                  .Add(AuditEntity.RevisionNumber().Le(revisionNumber))
                  .AddProjection(AuditEntity.Id()).GetResultList<Guid>();
              revisions.RemoveAll(cf => deletedCustomFieldRevisionIds.Any(d => d == cf.Item.Id));
              return revisions.OrderByDescending(cf => cf.RevisionNumber).GroupBy(cf => cf.Item.Id)
                .Select(g => g.First());
            }
          }

    private IEnumerable<Revision<IFileAttachment>> GetFileAttachmentRevisions(Guid credentialId, long revisionNumber, BelriZoDataContext dataContext)
        {
            using (var scope = new DataScope())
            {
              if (!_accessVerifier.UserHasPermissionOnObject(dataContext.CurrentUser, credentialId,
                  p => p.ViewEntryHistory))
                throw new BLFaultExceptionAccessDenied(
                  string.Format(
                    "Access denied. <{0}> does not have permission to view history for credential with id <{1}>",
                    dataContext.CurrentUser.UserName, credentialId));
              List<Revision<IFileAttachment>> revisions =
                scope.Repository.RevisionsForTypeQuery<IFileAttachment>(false, true)
                  .Add(AuditEntity.RelatedId("CredentialObject").Eq(credentialId))
                  .Add(AuditEntity.RevisionNumber().Le(revisionNumber))
                  .GetResultsAsRevisions<IFileAttachment>().ToList();
              IList<Guid> deletedFileAttachmentRevisionIds =
                scope.Repository.RevisionsForTypeQuery<IFileAttachment>(false, true)
                  .Add(AuditEntity.RelatedId("CredentialObject").Eq(null))
                  .Add(AuditEntity.RevisionNumber().Le(revisionNumber))
                  .AddProjection(AuditEntity.Id()).GetResultList<Guid>();

              revisions.RemoveAll(cf => deletedFileAttachmentRevisionIds.Any(d => d == cf.Item.Id));
              return revisions.OrderByDescending(f => f.RevisionNumber).GroupBy(f => f.Item.Id)
                .Select(g => g.First());
            }
          }

    private IEnumerable<Revision<ITag>> GetTagRevisions(Guid credentialId, long revisionNumber, BelriZoDataContext dataContext)
        {

            using (var scope = new DataScope())
            {
              if (!_accessVerifier.UserHasPermissionOnObject(dataContext.CurrentUser, credentialId,
                  p => p.ViewEntryHistory))
                throw new BLFaultExceptionAccessDenied(
                  string.Format(
                    "Access denied. <{0}> does not have permission to view history for credential with id <{1}>",
                    dataContext.CurrentUser.UserName, credentialId));
              QueryParam[] parms =
              {
                new QueryParam("id", credentialId), new QueryParam("revNo", revisionNumber)
              };
              IList<Guid> tagCredentialRelIds =
                scope.Repository.Hql(HqlMode.Hql,
                  "SELECT originalId.Tags_Id FROM TagCredentialObject_AUD tc WHERE tc.originalId.CredentialObject_Id = :id AND tc.originalId.REV <= :revNo",
                  parms)
                  .List<Guid>();
              List<Revision<ITag>> revisions = new List<Revision<ITag>>();
              foreach (Guid relId in tagCredentialRelIds)
              {
                revisions.AddRange(scope.Repository.RevisionsForTypeQuery<ITag>(false, true)
                  .Add(new IdentifierEqAuditExpression(relId, true))
                  .Add(AuditEntity.RevisionNumber().Le(revisionNumber))
                  .GetResultsAsRevisions<ITag>());
              }
              IList<Guid> deletedTagIds = scope.Repository.RevisionsForTypeQuery<ITag>(false, true)
                .Add(AuditEntity.RevisionType().Eq(RevisionType.Deleted))
                .Add(AuditEntity.RevisionNumber().Le(revisionNumber))
                .AddProjection(AuditEntity.Id()).GetResultList<Guid>();
              revisions.RemoveAll(cf => deletedTagIds.Any(d => d == cf.Item.Id));
              return revisions.OrderByDescending(f => f.RevisionNumber).GroupBy(f => f.Item.Id)
                .Select(g => g.First());
            }
            
          }

    private IEnumerable<Revision<IProxyPostUrl>> GetProxyPostUrlsRevisions(Guid credentialId, long revisionNumber,
      BelriZoDataContext dataContext)
    {
      using (var scope = new DataScope())
      {
        if (!_accessVerifier.UserHasPermissionOnObject(dataContext.CurrentUser, credentialId,
          p => p.ViewEntryHistory))
          throw new BLFaultExceptionAccessDenied(
            string.Format(
              "Access denied. <{0}> does not have permission to view history for credential with id <{1}>",
              dataContext.CurrentUser.UserName, credentialId));
        if (!_accessVerifier.UserHasPermissionOnObject(dataContext.CurrentUser, credentialId,
          p => p.ModifyProxySettings))
          if (!_accessVerifier.UserHasPermissionOnObject(dataContext.CurrentUser, credentialId, p => p.UseViaProxy))
            throw new BLFaultExceptionAccessDenied(
              string.Format(
                "Access denied. <{0}> does not have permission to view proxy settings for credential with id <{1}>",
                dataContext.CurrentUser.UserName, credentialId));
        return scope.Repository.RevisionsForTypeQuery<IProxyPostUrl>(false, true)
          .Add(AuditEntity.RevisionNumber().Eq(revisionNumber))
          .GetResultsAsRevisions<IProxyPostUrl>().ToList();
      }
    }

    private IEnumerable<Revision<IProxyRedirectUrl>> GetProxyRedirectUrlsRevisions(Guid credentialId, long revisionNumber,
      BelriZoDataContext dataContext)
    {
      using (var scope = new DataScope())
      {
        if (!_accessVerifier.UserHasPermissionOnObject(dataContext.CurrentUser, credentialId,
          p => p.ViewEntryHistory))
          throw new BLFaultExceptionAccessDenied(
            string.Format(
              "Access denied. <{0}> does not have permission to view history for credential with id <{1}>",
              dataContext.CurrentUser.UserName, credentialId));
        if (!_accessVerifier.UserHasPermissionOnObject(dataContext.CurrentUser, credentialId,
          p => p.ModifyProxySettings))
          if (!_accessVerifier.UserHasPermissionOnObject(dataContext.CurrentUser, credentialId, p => p.UseViaProxy))
            throw new BLFaultExceptionAccessDenied(
              string.Format(
                "Access denied. <{0}> does not have permission to view proxy settings for credential with id <{1}>",
                dataContext.CurrentUser.UserName, credentialId));

        return scope.Repository.RevisionsForTypeQuery<IProxyRedirectUrl>(false, true)
          .Add(AuditEntity.RevisionNumber().Eq(revisionNumber))
          .GetResultsAsRevisions<IProxyRedirectUrl>().ToList();
      }
    }

    private string DoReadHistoricalCredentialPassword(BelriZoDataContext dataContext, Guid credentialId, long revisionNumber, string usageComment = null)
      {
      Revision<ICredential> credRevision = GetCredentialRevision(credentialId, revisionNumber, dataContext);
      using (var scope = new DataScope())
      {
        return GetPlainTextPassword(dataContext, credRevision.Item, true, usageComment);
      }
    }

    private CredentialProxySettings DoReadHistoricalCredentialProxy(BelriZoDataContext dataContext, Guid credentialId, long revisionNumber)
    {
      if (!_accessVerifier.UserHasPermissionOnObject(dataContext.CurrentUser, credentialId,
        p => p.ViewEntryHistory))
        throw new BLFaultExceptionAccessDenied(
          string.Format(
            "Access denied. <{0}> does not have permission to view proxy history for credential with id <{1}>",
            dataContext.CurrentUser.UserName, credentialId));

      Revision<ICredential> credRevision = GetCredentialRevision(credentialId, revisionNumber, dataContext);
      using (new DataScope())
      {
        return new CredentialProxySettings
        {
          Name = credRevision.Item.ProxyPlaceholderUsername,
          Secret = credRevision.Item.ProxyPlaceholderPassword,
          InheritName = credRevision.Item.ProxyPlaceholderUsername == null,
          InheritSecret = credRevision.Item.ProxyPlaceholderPassword == null,
          PostUrls = GetProxyPostUrlsRevisions(credentialId, revisionNumber,
              dataContext).Select(x => x.Item.Url)
            .ToList(),
          RedirectEarlyUrls = GetProxyRedirectUrlsRevisions(credentialId, revisionNumber,
              dataContext).Select(x => x.Item.Url)
            .ToList(),
          UniqueIdentifier = credRevision.Item.UniqueIdentifier
        };
      }
    }

    private void DoRestoreHistoricalCredential(BelriZoDataContext dataContext, Guid credentialId, long revisionNumber, string usageComment = null)
    {
      Revision<ICredential> credRevision = GetCredentialRevision(credentialId, revisionNumber, dataContext);
      IEnumerable<Revision<ICustomField>> customFieldRevisions =
        GetCustomFieldRevisions(credentialId, revisionNumber, dataContext);
      IEnumerable<Revision<IFileAttachment>> fileAttachmentRevisions =
        GetFileAttachmentRevisions(credentialId, revisionNumber, dataContext);
      IEnumerable<Revision<ITag>> tagRevisions = GetTagRevisions(credentialId, revisionNumber, dataContext);
      IEnumerable<Revision<IProxyPostUrl>> postProxyUrlsRevisions =
        GetProxyPostUrlsRevisions(credentialId, revisionNumber, dataContext);
      IEnumerable<Revision<IProxyRedirectUrl>> redirectProxyUrlsRevisions =
        GetProxyRedirectUrlsRevisions(credentialId, revisionNumber, dataContext);
      using (var scope = new DataScope())
      {
        ICredential currentCredDataModel = scope.Repository.SingleOrDefault<ICredential>(credentialId);
        Credential restoredCred = Credential.RestoreFromDataModel(credRevision.Item, dataContext.CurrentUser,
          currentCredDataModel);
        restoredCred.CustomApplicationFields =
          customFieldRevisions.Where(r => r.Item.FieldType == CustomFieldType.CustomApplicationField)
            .Select(r => CustomField.FromDataModel(r.Item)).ToList();
        restoredCred.CustomUserFields =
          customFieldRevisions.Where(r => r.Item.FieldType == CustomFieldType.CustomUserField)
            .Select(r => CustomField.FromDataModel(r.Item)).ToList();
        restoredCred.FileAttachments =
          fileAttachmentRevisions.Select(f => FileAttachment.FromDataModel(f.Item)).ToList();
        restoredCred.Tags =
          tagRevisions.Select(t => Tag.FromDataModel(t.Item)).ToList();
        restoredCred.ProxyPostUrls = postProxyUrlsRevisions.Select(x => PostProxyUrl.FromDataModel(x.Item)).ToList();
        restoredCred.ProxyRedirectUrls =
              redirectProxyUrlsRevisions.Select(x => RedirectProxyUrl.FromDataModel(x.Item)).ToList();
        DoUpdateCredential(dataContext, restoredCred, usageComment, true, true);
      }
    }

    private void DoRestorePreviousHistoricalCredential(BelriZoDataContext dataContext, Guid credentialId)
    {
      using (var scope = new DataScope())
      {
        if (!_accessVerifier.UserHasPermissionOnObject(dataContext.CurrentUser, credentialId,
          p => p.ViewEntryHistory))
          throw new BLFaultExceptionAccessDenied(
            string.Format(
              "Access denied. <{0}> does not have permission to view history for credential with id <{1}>",
              dataContext.CurrentUser.UserName, credentialId));

        List<Revision<ICredential>> revisions = scope.Repository.RevisionsForTypeQuery<ICredential>(false, true)
          .Add(new IdentifierEqAuditExpression(credentialId, true))
          .GetResultsAsRevisions<ICredential>().OrderByDescending(r => r.RevisionNumber).Take(2).ToList();
        if (revisions.Count() == 2)
        {
          ICredential currentCredDataModel = scope.Repository.SingleOrDefault<ICredential>(credentialId);
          Credential restoredCred = Credential.RestoreFromDataModel(revisions[1].Item, dataContext.CurrentUser,
            currentCredDataModel);

          DoUpdateCredential(dataContext, restoredCred, null, false, true);
        }
      }
    }
  }
}
