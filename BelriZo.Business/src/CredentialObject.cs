/*
 * Holds a business-side copy of a credential entry (text, dates, access flags, tags, custom
 * fields, attachments, proxy values and comment-request settings) and writes it onto an
 * ICredentialObject data model through CopyToDataModel. Tags, custom fields and attachments are
 * matched by name: model items missing here are removed, new ones are created through the scope's
 * repository, and changed ones are overwritten. The boolean arguments decide how far the sync
 * goes, with tags always handled and the later sections skipped by early returns. Each
 * comment-request property reports true only while the RequireComments feature is active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelviTia.Support;
using NHibernate.Proxy;
using SelviTia.Support.Wpf;
using BelriZo.Business.Data;
using MelveTec;

namespace BelriZo.Business
{
  public class CredentialObject
  {
    public Guid Id { get; set; }

    public string Name { get; set; }
    public string Notes { get; set; }

    /// <summary>
    /// These access flags are plain public fields, and CopyToDataModel does not write any of them
    /// to the model.
    /// </summary>
    public bool HasAddEntriesAccess;
    public bool HasAddFoldersAccess;
    public bool HasDeleteEntriesAccess;
    public bool HasDeleteFoldersAccess;
    public bool HasModifyEntriesAccess;
    public bool HasModifyProxySettingsAccess;
    public bool HasModifyNotificationSettingsAccess;
    public bool HasModifyCommentSettingsAccess;
    public bool HasModifyPasswordAutoChangeSettingsAccess;
    public bool HasModifyFolderNamesAccess;
    public bool HasMoveEntriesAccess;
    public bool HasMoveFoldersAccess;
    public bool HasViewEntryPasswordAccess;
    public bool HasViewEntryContentsAccess;
    public bool HasViewEntryNamesAccess;
    public bool HasViewFoldersAccess;
    public bool HasViewEntryHistoryAccess;
    public bool HasViewSecurityAccess;
    public bool HasViewOfflineAccess;
    public bool HasUseViaProxyAccess;
    public bool HasViewRecordedSessionsAccess;
    public bool HasAnyGrantPermission;
    public bool HasSetBlockInheritanceAccess;

    public DateTimeOffset? Created { get; set; }
    public DateTimeOffset? Modified { get; set; }
    public DateTimeOffset? Expires { get; set; }

    public IList<CustomField> CustomUserFields { get; set; }
    public IList<CustomField> CustomApplicationFields { get; set; }
    public IList<Tag> Tags { get; set; }
    public IList<FileAttachment> FileAttachments { get; set; }

    public string ProxyPlaceholderUsername { get; set; }
    public string ProxyPlaceholderPassword { get; set; }
    public string ProxyUniqueIdentifier { get; set; }
    public string UsageComment { get; set; }

    /// <summary>
    /// The getter ANDs the stored value with the RequireComments feature check, while the setter
    /// stores the raw value; for example, a stored true reads as false while the feature is
    /// inactive and as true again once it is active. The same pattern repeats for every
    /// AskForComment property below.
    /// </summary>
    private bool _askForCommentOnViewPassword;
    public bool AskForCommentOnViewPassword { get { return PasswordServerActivation.HasFeature(PasswordServerActivation.RequireComments) && _askForCommentOnViewPassword; } set { _askForCommentOnViewPassword = value; } }

    private bool _askForCommentOnSecurityDialog;
    public bool AskForCommentOnSecurityDialog { get { return PasswordServerActivation.HasFeature(PasswordServerActivation.RequireComments) && _askForCommentOnSecurityDialog; } set { _askForCommentOnSecurityDialog = value; } }

    private bool _askForCommentOnNotificationsDialog;
    public bool AskForCommentOnNotificationsDialog { get { return PasswordServerActivation.HasFeature(PasswordServerActivation.RequireComments) && _askForCommentOnNotificationsDialog; } set { _askForCommentOnNotificationsDialog = value; } }
    
    private bool _askForCommentOnProxyDialog;
    public bool AskForCommentOnProxyDialog { get { return PasswordServerActivation.HasFeature(PasswordServerActivation.RequireComments) && _askForCommentOnProxyDialog; } set { _askForCommentOnProxyDialog = value; } }
    
    private bool _askForCommentOnReqCommDialog;
    public bool AskForCommentOnReqCommDialog { get { return PasswordServerActivation.HasFeature(PasswordServerActivation.RequireComments) && _askForCommentOnReqCommDialog; } set { _askForCommentOnReqCommDialog = value; } }
    
    private bool _askForCommentOnPasswordAutoChangeDialog;
    public bool AskForCommentOnPasswordAutoChangeDialog { get { return PasswordServerActivation.HasFeature(PasswordServerActivation.RequireComments) && _askForCommentOnPasswordAutoChangeDialog; } set { _askForCommentOnPasswordAutoChangeDialog = value; } }

    private bool _askForCommentOnViewOffline;
    public bool AskForCommentOnViewOffline { get { return PasswordServerActivation.HasFeature(PasswordServerActivation.RequireComments) && _askForCommentOnViewOffline; } set { _askForCommentOnViewOffline = value; } }

    private bool _askForCommentOnModifyEntries;
    public bool AskForCommentOnModifyEntries { get { return PasswordServerActivation.HasFeature(PasswordServerActivation.RequireComments) && _askForCommentOnModifyEntries; } set { _askForCommentOnModifyEntries = value; } }

    private bool _askForCommentOnMoveEntries;
    public bool AskForCommentOnMoveEntries { get { return PasswordServerActivation.HasFeature(PasswordServerActivation.RequireComments) && _askForCommentOnMoveEntries; } set { _askForCommentOnMoveEntries = value; } }

    private bool _askForCommentOnMoveFolders;
    public bool AskForCommentOnMoveFolders { get { return PasswordServerActivation.HasFeature(PasswordServerActivation.RequireComments) && _askForCommentOnMoveFolders; } set { _askForCommentOnMoveFolders = value; } }

    private bool _askForCommentOnModifyFolders;
    public bool AskForCommentOnModifyFolders { get { return PasswordServerActivation.HasFeature(PasswordServerActivation.RequireComments) && _askForCommentOnModifyFolders; } set { _askForCommentOnModifyFolders = value; } }

    /// <summary>
    /// Starting with empty lists lets CopyToDataModel run its Where/All checks and loops without
    /// null checks, unless a caller later assigns null.
    /// </summary>
    public CredentialObject()
    {
      CustomUserFields = new List<CustomField>();
      CustomApplicationFields = new List<CustomField>();
      FileAttachments = new List<FileAttachment>();
      Tags = new List<Tag>();
    }

    /// <summary>
    /// Sections run in order and stop early: scalar values and tags always; proxy values only with
    /// updateProxy; custom fields when updateCustomFields or updateProxy is set; attachments only
    /// when updateAll is also set and the custom-field section was reached. For example,
    /// updateProxy=true with updateAll=false syncs proxy values, tags and custom fields but not
    /// attachments.
    /// </summary>
    internal void CopyToDataModel(DataScope scope, ICredentialObject model, bool updateCustomFields, bool updateAll, bool updateProxy = false)
    {
      model.Name = Name;
      model.Notes = Notes;
      // Null Created or Modified become the current time, while a null Expires is copied through
      // as null.
      model.Created = Created.GetValueOrDefault(DateTimeOffset.Now);
      model.Modified = Modified.GetValueOrDefault(DateTimeOffset.Now);
      model.Expires = Expires;
      if(updateProxy) {
        model.ProxyPlaceholderUsername = ProxyPlaceholderUsername;
        model.ProxyPlaceholderPassword = ProxyPlaceholderPassword;
        // The model's UniqueIdentifier takes the value of ProxyUniqueIdentifier.
        model.UniqueIdentifier = ProxyUniqueIdentifier;
      }
      // Tags
      // first the ones to remove

      foreach (var oldTag in model.Tags.Where(oldTag => Tags.All(t => t.Name != oldTag.Name)).ToList()) // if not in the new list .all returns true
      {
        // The ToList in the loop query fixes the list of tags to drop before any removal, so the
        // model's collection is not changed while it is being enumerated.
        model.Tags.Remove(oldTag);
        // A tag row is deleted only when no other credential still references it; the c.Id !=
        // model.Id test leaves this credential out of that check.
        if( !scope.Repository.Linq<ICredentialObject>().Any( c => c.Tags.Contains(oldTag) && c.Id != model.Id)) // no other entries are using the tag!
        {
          scope.Repository.Delete(oldTag);
        }
      }

      // then the ones to add

      foreach (var blTag in Tags)
      {
        var mTag = model.Tags.SingleOrDefault( t => t.Name == blTag.Name );
        // Looks for a tag with this name anywhere in the repository, not just on this model; the
        // name filter runs in the query and again in memory, and SingleOrDefault throws if two tag
        // rows share the name.
        var genTag = scope.Repository.Linq<ITag>().Where(t => t.Name == blTag.Name).ToList().SingleOrDefault(t => t.Name == blTag.Name);

        // Three cases: neither this model nor the repository has the name, so a new tag is created
        // and saved; the tag exists elsewhere, so that existing row is linked here; or it is
        // already on the model but differs, so it is updated. For example, a new tag "A" that
        // another credential already uses takes the second branch.
        if (mTag == null && genTag == null)
        {
          mTag = scope.Repository.New<ITag>();
          blTag.CopyToDataModel(mTag, model);
          model.Tags.Add( mTag );
          scope.Repository.Save(mTag);
        }
        else if (mTag == null )
        {
          model.Tags.Add(genTag);
        }
        else if ( !blTag.EqualToModel(mTag) ) 
        {
          blTag.CopyToDataModel(mTag, model);
          scope.Repository.Save(mTag);
        }
      }

      // Custom Fields

      if (!updateCustomFields && !updateProxy)
        return;

      // Only user-type fields are considered for removal, so application fields with any name are
      // left for the later pass.
      foreach (var oldField in model.CustomFields.Where(oldField => CustomUserFields.All( cuf => cuf.Name != oldField.Name) && oldField.FieldType == CustomFieldType.CustomUserField ).ToList())
      {
        model.CustomFields.Remove(oldField);
      }

      foreach (var blField in CustomUserFields)
      {
        // This lookup matches by name among user fields only, so an application field with the
        // same name is kept apart. SingleOrDefault throws if the model holds two user fields
        // with that name.
        var f = model.CustomFields.SingleOrDefault(cf => cf.Name == blField.Name && cf.FieldType == CustomFieldType.CustomUserField);

        // New custom fields are added to the model's collection without a Save call here, unlike
        // new tags.
        if (f == null)
        {
          f = scope.Repository.New<ICustomField>();
          blField.CopyToDataModel(f);
          model.CustomFields.Add(f);
        }
        else if (!blField.EqualToModel(f))
        {
          blField.CopyToDataModel(f);
        }
      }

      // Same removal rule as for user fields, limited to application-type fields.
      foreach (var oldField in model.CustomFields.Where(oldField => CustomApplicationFields.All(caf => caf.Name != oldField.Name) && oldField.FieldType == CustomFieldType.CustomApplicationField).ToList())
      {
        model.CustomFields.Remove(oldField);
      }

      foreach (var blField in CustomApplicationFields)
      {
        // Lookup is restricted to application fields by name; SingleOrDefault throws on duplicate
        // names of that type.
        var f = model.CustomFields.SingleOrDefault(cf => cf.Name == blField.Name && cf.FieldType == CustomFieldType.CustomApplicationField);

        if (f == null)
        {
          f = scope.Repository.New<ICustomField>();
          blField.CopyToDataModel(f);
          model.CustomFields.Add(f);
        }
        else if (!blField.EqualToModel(f))
        {
          blField.CopyToDataModel(f);
        }
      }

      // File Attachments
      if( !updateAll )
        return;
      // Attachments are matched by FileName alone; any model attachment whose name is absent from
      // FileAttachments is removed.
      foreach (var oldFile in model.FileAttachments.Where(oldFile => FileAttachments.All(f => f.FileName != oldFile.FileName)).ToList())
      {
        model.FileAttachments.Remove(oldFile);
      }

      foreach (var blFile in FileAttachments)
      {
        // SingleOrDefault throws if the model holds two attachments with the same FileName.
        var f = model.FileAttachments.SingleOrDefault(fa => fa.FileName == blFile.FileName);
        Guid? existingId = blFile.FileDataId;
        
        if (f == null)
        {
          f = scope.Repository.New<IFileAttachment>();
          // A FileDataId on the business object links the new attachment to existing stored data,
          // and Single throws if no data row has that id; without one, a fresh data object is
          // created. This choice applies only to newly added attachments.
          f.FileAttachmentData = existingId == null ? scope.Repository.New<IFileAttachmentData>() : scope.Repository.Linq<IFileAttachmentData>().Single(fd => fd.Id == existingId.Value);
          blFile.CopyToDataModel(f);
          model.FileAttachments.Add(f);
        }
        else if (!blFile.EqualToModel(f))
        {
          // An existing attachment is overwritten only when EqualToModel reports a difference; its
          // FileAttachmentData is not reassigned here.
          blFile.CopyToDataModel(f);
        }
      }
    }
  }
}
