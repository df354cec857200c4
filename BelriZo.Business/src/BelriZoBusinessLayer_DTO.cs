/*
 * Duplicates a credential entry with all its child records, and reads an entry's password, tags
 * and audit history, each time checking the current user's permissions and then sending audit
 * events and notifications. DoDuplicateCredential checks access, calls DuplicateCredentialFields,
 * which calls DuplicateCredentialObjectSharedFields, which runs the static Copy helpers once for
 * each require-comment rule, access row and notification. The read methods check permissions
 * first, then audit or notify, and only then return data. DoReadHistoricalCredential builds one
 * past revision from GetCredentialRevision and the other revision lookups. Each method opens its
 * own DataScope, so these calls nest scopes.
 */
namespace BelriZo.Business
{
	using BelriZo.Business.AccessVerification;
	using BelriZo.Business.Data;
    using BelriZo.Business.Notifications;
	using BelriZo.Licensing;
    using Pleasant;
    using MelveTec;
	using MelveTec.Auditing;
	using Pleasant.Extensions;
	using Pleasant.Logging;
	using SelviTia;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using Pleasant.Licensing;
    using BelriZo.Localization;

	using NHibernate;
	using NHibernate.Envers.Query;
	using NHibernate.Envers.Query.Criteria;

	using NHibernate.Linq;

	/// <summary>
	/// Access point for primary BL.
	/// </summary>
	public partial class BelriZoBusinessLayer : IBelriZoBusinessLayer
	{
		#region Utility Methods

		/// <summary>
		/// Builds and saves a new require-comment rule with the same trigger. It adds the source's
		/// own user and role objects to the new rule rather than creating new ones. Saving before
		/// returning means the parent collection receives a saved record.
		/// </summary>
		private static IRequireComment CopyRequireComment(IRequireComment requireComment)
		{
			using (var scope = new DataScope())
			{
				var newRequireComment = scope.Repository.New<IRequireComment>();
				newRequireComment.CommentTrigger = requireComment.CommentTrigger;
				newRequireComment.TriggeringUsers.AddRange(requireComment.TriggeringUsers);
				newRequireComment.TriggeringRoles.AddRange(requireComment.TriggeringRoles);
				scope.Repository.Save(newRequireComment);
				return newRequireComment;
			}
		}

		/// <summary>
		/// Builds and saves a new access row holding the source row's expiry, user, role and
		/// permission set. The duplicate therefore grants the same access as the original entry.
		/// </summary>
		private static IAccessRow CopyAccessRow(IAccessRow row)
		{
			using (var scope = new DataScope())
			{
				var newRow = scope.Repository.New<IAccessRow>();
				newRow.AccessExpiry = row.AccessExpiry;
				newRow.User = row.User;
				newRow.Role = row.Role;
				newRow.PermissionSet = row.PermissionSet;
				scope.Repository.Save(newRow);
				return newRow;
			}
		}

		/// <summary>
		/// Builds and saves a new notification rule with the source's name, lead time, trigger, and
		/// its triggering and recipient users and roles.
		/// </summary>
		private static INotification CopyNotification(INotification notification)
		{
			using (var scope = new DataScope())
			{
				var newNotification = scope.Repository.New<INotification>();
				newNotification.Name = notification.Name;
				newNotification.PasswordExpireLeadTime = notification.PasswordExpireLeadTime;
				newNotification.NotificationTrigger = notification.NotificationTrigger;
				newNotification.TriggeringUsers.AddRange(notification.TriggeringUsers);
				newNotification.TriggeringRoles.AddRange(notification.TriggeringRoles);
				newNotification.RecipientUsers.AddRange(notification.RecipientUsers);
				newNotification.RecipientRoles.AddRange(notification.RecipientRoles);
				scope.Repository.Save(newNotification);
				return newNotification;
			}
		}

		/// <summary>
		/// Fills the fields that every credential object has. Child rules are passed through the
		/// Copy helpers, so the duplicate gets its own saved records and does not share rule rows
		/// with the source.
		/// </summary>
		private void DuplicateCredentialObjectSharedFields(ICredentialObject model, ICredentialObject credObj)
        {
            using (new DataScope())
            {
                //Created Date Time property
                DateTimeOffset localNow = DateTimeOffset.Now;
                // Both timestamps come from one read of the clock, so a fresh duplicate always has
                // Created equal to Modified.
                model.Created = localNow;
                model.Modified = localNow;

                // The name gets a suffix: a source named "Mail" becomes "Mail - " followed by the
                // localized copy indicator.
                model.Name = string.Concat(credObj.Name, " - ", BelriZo_Website_Resources.CopyIndicator);
                model.Notes = credObj.Notes;
                model.Expires = credObj.Expires;
                model.ProxyPlaceholderUsername = credObj.ProxyPlaceholderUsername;
                model.ProxyPlaceholderPassword = credObj.ProxyPlaceholderPassword;
                model.PermissionInheritanceBlocked = credObj.PermissionInheritanceBlocked;

                // do the copies
                model.RequireComments.AddRange(credObj.RequireComments.Select<IRequireComment, IRequireComment>(CopyRequireComment));
                model.AccessRows.AddRange(credObj.AccessRows.Select<IAccessRow, IAccessRow>(CopyAccessRow));
                model.Notifications.AddRange(credObj.Notifications.Select<INotification, INotification>(CopyNotification));
            }
        }

		/// <summary>
		/// Fills the credential-only fields on top of the shared ones. Parent sets the folder of
		/// the new entry. copyPassword decides whether the stored password is carried over.
		/// </summary>
		private void DuplicateCredentialFields(ICredential model, ICredential cred, ICredentialGroup parent, bool copyPassword)
		{
			using (new DataScope())
			{
                model.CredentialGroup = parent;
                // copy shared fields
                DuplicateCredentialObjectSharedFields(model, cred);

                // ICredential only fields
                model.Username = cred.Username;
                // When the caller may not view the source password, the duplicate gets an empty
                // plain-text password instead.
                if (copyPassword)
                {
                    model.Password = cred.Password;
                }
                else
                {
                    model.PlainTextPassword = "";
                }
                model.Url = cred.Url;

                // Proxy URLs, custom fields and attachments are rebuilt as new objects holding the
                // source values. Tags are added as the same tag objects.
                model.ProxyPostUrls.AddRange(cred.ProxyPostUrls.Select((m => new ProxyPostUrl()
                {
                    Url = m.Url
                })));
                model.ProxyRedirectUrls.AddRange(cred.ProxyRedirectUrls.Select((m => new ProxyRedirectUrl()
                {
                    Url = m.Url
                })));

                // ICredentialObject only fields
                model.Tags.AddRange(cred.Tags);
                model.CustomFields.AddRange(cred.CustomFields.Select((m => new Data.CustomField()
                {
                    Name = m.Name,
                    Value = m.Value,
                    FieldType = m.FieldType
                })));
                // Each attachment gets a new data holder that carries the source's FileData.
                model.FileAttachments.AddRange(cred.FileAttachments.Select((m => new Data.FileAttachment()
                {
                    FileName = m.FileName,
                    FileAttachmentData = new Data.FileAttachmentData()
                    {
                        FileData = m.FileAttachmentData.FileData
                    }
                })));
            }
		}

		/// <summary>
		/// Duplicates one entry for the current user and returns the new Id with its proxy URLs. It
		/// is denied if the source is invisible, if the user cannot add entries to the parent, or
		/// if the user cannot view the entry's contents.
		/// </summary>
		private CredentialUrlsWithId DoDuplicateCredential(BelriZoDataContext dataContext, Guid credentialId)
		{
			using (var scope = new DataScope())
			{
				var currentUser = dataContext.CurrentUser;
				// The visibility filter makes a hidden entry come back as null, so it is treated
				// the same as a missing one.
				var sourceCredential = scope.Repository.Linq<ICredential>().Where(m => m.Id == credentialId)
                                                             .Where(CredentialObjectExpressions.IsCredentialVisible(currentUser))
                                                             .SingleOrDefault();
				// Loaded without the visibility filter, so a denied attempt can still be audited
				// against the folder.
				var currentFolder = scope.Repository.Single<ICredential>(credentialId)
					.CredentialGroup;

				var perms = sourceCredential == null ? null : sourceCredential.UserAccess(currentUser);

				// The || short-circuits, so perms is only read when sourceCredential is non-null
				// and perms has been set.
				if (sourceCredential == null ||
				    !_accessVerifier.UserHasPermissionOnParent(currentUser, credentialId, p => p.AddEntries)
				    || !perms.ViewEntryContents)
				{
					_auditService.Denied(dataContext, AuditEventBase.CredentialCreated, new AuditObjects(parentCredentialObject: currentFolder));
					throw new BLFaultExceptionAccessDenied(string.Concat((object)"Access denied. \"", (object)currentUser.UserName, (object)"\" does not have permission to duplicate entry."));
				}

                // Notifications go out before the new entry is created or saved.
                _notificationService.Send(dataContext, BelriZoNotificationArgs.Create(currentFolder, x => x.AddEntries, "Added Entry To Folder", null));

				_notificationService.Send(dataContext, BelriZoNotificationArgs.Create(sourceCredential, x => x.DuplicateEntry, "Duplicated Entry", null));

				var outputModel = scope.Repository.New<ICredential>();
				// The duplicate goes into the source's own folder. Its password is copied only
				// when the user has ViewEntryPassword.
				DuplicateCredentialFields(outputModel, sourceCredential, sourceCredential.CredentialGroup, perms.ViewEntryPassword);
				// The saved entry's Id and proxy URLs are read right after this call.
				scope.Repository.SaveAndFlush<ICredential>(outputModel);

				var returnValue = new CredentialUrlsWithId(outputModel.Id, outputModel.ProxyCredentialUrls);

				var auditData = new AuditData { { "duplicate", "true" } };
				_auditService.Success(dataContext, AuditEventBase.CredentialCreated, new AuditObjects(credentialObject: outputModel, auditData: auditData));

				// For audit purposes:
				_auditService.Success(dataContext, AuditEventBase.CredentialDuplicated, new AuditObjects(credentialObject: sourceCredential));
				// A password fetch is audited only when the password was carried over, which
				// matches the copyPassword argument passed above.
				if (perms.ViewEntryPassword)
				{
					_auditService.Success(dataContext, AuditEventBase.PasswordFetched, new AuditObjects(credentialObject: sourceCredential));
				}
				return returnValue;
			}
		}

		/// <summary>
		/// Returns the password only if the user has ViewEntryPassword, and throws otherwise. For a
		/// historical read the password is taken from the revision object passed in. The object is
		/// then swapped for the current entity, which is used for the id, the audit and the
		/// notification.
		/// </summary>
		private string GetPlainTextPassword(BelriZoDataContext dataContext, ICredential cred, bool blnHistorical, string usageComment = null)
		{
			using (var scope = new DataScope())
			{
				var plainTextPassword = cred.PlainTextPassword;
				if (blnHistorical)
				{
					cred = scope.Repository.Single<ICredential>(cred.Id);
				}

				var currentUser = dataContext.CurrentUser;
				var hasPermission = _accessVerifier.UserHasPermissionOnObject(currentUser, cred.Id, p => p.ViewEntryPassword);
				var commentRequired = RequireCommentHelper.IsCommentRequired(currentUser, cred.Id, ct => ct.ViewEntryPassword);

				// This comment check runs before the permission outcome is acted on. So a missing
				// comment throws with nothing audited, even for a user who lacks the permission.
				if (commentRequired && string.IsNullOrWhiteSpace(usageComment))
				{
					throw new BLFaultExceptionRequireComment(ErrorMessageRequireComment);
				}

				AuditData auditData = null;

				if (blnHistorical)
				{
					auditData = new AuditData { { "historical", "true" } };
				}

				// Both outcomes are audited, with the historical marker and the usage comment,
				// before any throw.
				if (hasPermission)
				{
					_auditService.Success(dataContext, AuditEventBase.PasswordFetched, new AuditObjects(credentialObject: cred, auditData: auditData, usageComment: usageComment));
				}
				else
				{
					_auditService.Denied(dataContext, AuditEventBase.PasswordFetched, new AuditObjects(credentialObject: cred, auditData: auditData, usageComment: usageComment));
					throw new BLFaultExceptionAccessDenied(string.Concat(@"Access denied. """, currentUser.UserName, @""" does not have permission to view the password for """, cred.Name, @"""."));
				}

				// A notification is sent only on success, and it carries the usage comment.
				var notification = BelriZoNotificationArgs.Create(cred, x => x.ViewEntryPassword, "Accessed Entry Password");
				_notificationService.Send(dataContext, notification, usageComment);

				return plainTextPassword;
			}
		}

		/// <summary>
		/// Looks up a tag by id. A miss is logged with the id and raised as an invalid-argument
		/// fault.
		/// </summary>
		private Tag DoReadTag(BelriZoDataContext dataContext, Guid tagId)
		{
			using (var scope = new DataScope())
			{
				var tag = scope.Repository.SingleOrDefault<ITag>(tagId);
				if (tag == null)
				{
					_log.Error("Cannot find the requested Tag. " + tagId);
					throw new BLFaultExceptionInvalidArgument(ErrorMessageTagNotFound);
				}
				return Tag.FromDataModel(tag);
			}
		}

		/// <summary>
		/// Returns every audited revision of one entry, oldest first, for a user with
		/// ViewEntryHistory.
		/// </summary>
		private IList<CredentialHistoryEntry> DoReadCredentialHistory(BelriZoDataContext dataContext, Guid credentialId)
		{
			using (var scope = new DataScope())
			{
				var repository = scope.Repository;
				var currentUser = dataContext.CurrentUser;

				var credential = repository.SingleOrDefault<ICredential>(credentialId);
				// Existence is checked before permission, so an unknown id gives an
				// invalid-argument fault rather than access denied.
				if (credential == null)
				{
					throw new BLFaultExceptionInvalidArgument(ErrorMessageCredentialNotFound);
				}

				if (!_accessVerifier.UserHasPermissionOnObject(currentUser, credentialId, p => p.ViewEntryHistory))
				{
					throw new BLFaultExceptionAccessDenied(String.Format("Access denied. <{0}> does not have permission to view history for credential with id <{1}>",
                        currentUser.UserName, credentialId));
				}

				var result = repository.RevisionsForTypeQuery<ICredential>(false, true)
								.Add(new IdentifierEqAuditExpression(credentialId, true))
								.GetResultsAsRevisions<ICredential>()
							.OrderBy(r => r.RevisionNumber).ToList();

				// The notification is sent after the query and before the revisions are mapped to
				// DTOs.
				var args = BelriZoNotificationArgs.Create(credential, x => x.ViewEntryHistory, "Viewed Entry History");
				_notificationService.Send(dataContext, args);

				var resultAsDto = result.Select(CredentialHistoryEntry.FromDataModel).ToList();
				return resultAsDto;
			}
		}

		/// <summary>
		/// Rebuilds one past revision of an entry. It combines the credential revision with the
		/// custom-field, attachment and tag revisions for the same revision number. The user needs
		/// ViewEntryContents here, and GetCredentialRevision also demands ViewEntryHistory, so both
		/// are required.
		/// </summary>
		private CredentialHistoryEntry DoReadHistoricalCredential(BelriZoDataContext dataContext, Guid credentialId, Int64 revisionNumber)
		{
			var currentUser = dataContext.CurrentUser;
			if (!_accessVerifier.UserHasPermissionOnObject(currentUser, credentialId, p => p.ViewEntryContents))
			{
				throw new BLFaultExceptionAccessDenied(String.Format("Access denied. <{0}> does not have permission to view the contents of credential with id <{1}>", 
                    currentUser.UserName, credentialId));
			}

			var credential = GetCredentialRevision(credentialId, revisionNumber, dataContext);
			var customFields = GetCustomFieldRevisions(credentialId, revisionNumber, dataContext);
			var fileAttachments = GetFileAttachmentRevisions(credentialId, revisionNumber, dataContext);
			var tags = GetTagRevisions(credentialId, revisionNumber, dataContext);

			// The notification is built from the current entity loaded by id, not from the
			// revision.
			using (var scope = new DataScope())
			{
				var cred = scope.Repository.SingleOrDefault<ICredential>(credentialId);
				var args = BelriZoNotificationArgs.Create(cred, x => x.ViewEntryHistory, "Viewed Entry History");
				_notificationService.Send(dataContext, args);
			}

			return CredentialHistoryEntry.FromDataModel(credential, customFields, fileAttachments, tags);
		}

		/// <summary>
		/// Returns the single revision of the entry whose number equals revisionNumber, or null
		/// when none matches. It throws access denied without ViewEntryHistory.
		/// </summary>
		private Revision<ICredential> GetCredentialRevision(Guid credentialId, Int64 revisionNumber, BelriZoDataContext dataContext)
		{
			using (var scope = new DataScope())
			{
				if (!_accessVerifier.UserHasPermissionOnObject(dataContext.CurrentUser, credentialId, p => p.ViewEntryHistory))
				{
					throw new BLFaultExceptionAccessDenied(String.Format("Access denied. <{0}> does not have permission to view history for credential with id <{1}>", 
                        dataContext.CurrentUser.UserName, credentialId));
				}
				var result = scope.Repository.RevisionsForTypeQuery<ICredential>(false, true)
					.Add(new IdentifierEqAuditExpression(credentialId, true))
					.Add(AuditEntity.RevisionNumber().Eq(revisionNumber))
					.GetResultsAsRevisions<ICredential>().SingleOrDefault();
				return result;
			}
		}
		#endregion
	}
}
