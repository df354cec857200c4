/*
 * Enables and disables a password archive folder, moves single entries and whole folders into it,
 * and restores them to a chosen folder. Each public method passes a lambda to
 * `_businessWrapper.DoBusinessWork`, which calls a private `Do…` method. Most `Do…` methods open a
 * `DataScope`, return silently when the AdvancedFolders feature is absent, read the
 * `IArchiveSettings` row, check comment and permission rules, audit, and only then change data and
 * save. Archiving stores the former folder in `ArchivedFromGroup` and the time in
 * `ArchivedOnDate`, and strips notifications, require-comment rules and access rows. Restoring
 * clears those markers and deletes access rows again. Archive and restore calls depend on
 * `ArchiveEnabled` and `ArchiveFolder` having been set by `EnableArchive`.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using MelveTec;
using Pleasant.Extensions;
using BelriZo.Business.AccessVerification;
using BelriZo.Business.Data;
using BelriZo.Business.PasswordAutoChange;
using BelriZo.Business.Notifications;
using BelriZo.Business.Security;
using BelriZo.Localization;

namespace BelriZo.Business.PasswordArchive
{
  public partial class ArchiveBusinessLayer : IArchiveBusinessLayer
  {
    /// <summary>
    /// Created by the constructor. Every public call runs through it, and it is also handed to the
    /// auto-change layer when credential hosts are prepared during folder archiving.
    /// </summary>
    private readonly BusinessWrapper _businessWrapper;

    /// <summary>
    /// Receives a Success or Denied record for each toggle, archive and restore decision. On most
    /// failure paths the Denied record is written before the exception is thrown.
    /// </summary>
    private IAuditService _auditService;
    private readonly ISecurityBusinessLayer _securityBusinessLayer;
    /// <summary>
    /// Built locally, not injected. Answers whether a user holds a permission, chosen by a lambda
    /// such as `p =&gt; p.MoveEntries`, either on an object's parent or on the object itself.
    /// </summary>
    private readonly AccessVerifier _accessVerifier;
    /// <summary>
    /// Used while archiving a folder: each credential host allowed on a folder in the archived
    /// subtree is prepared for removal through it.
    /// </summary>
    private readonly IPasswordAutoChangeBusinessLayer _autoChangeBusinessLayer;
    /// <summary>
    /// Sends the "Archived" and "Restored" notifications, passing along the caller's usage comment.
    /// </summary>
    private IBelriZoNotificationService _notificationService;

    /// <summary>
    /// Four services are injected; the wrapper and the access verifier are created here.
    /// </summary>
    public ArchiveBusinessLayer(
    IAuditService auditService,
    ISecurityBusinessLayer securityBusinessLayer,
    IPasswordAutoChangeBusinessLayer autoChangeBusinessLayer,
    IBelriZoNotificationService notificationService)
    {
      _auditService = auditService;
      _securityBusinessLayer = securityBusinessLayer;
      _autoChangeBusinessLayer = autoChangeBusinessLayer;
      _notificationService = notificationService;
      
      _businessWrapper = new BusinessWrapper();
      _accessVerifier = new AccessVerifier();
    }

    /// <summary>
    /// Returns the folder stored in the settings. `DoDisableArchive` sets this reference to null,
    /// so after a disable the result is null.
    /// </summary>
    public ICredentialGroup GetArchive(IBelriZoOperationContext context)
    {
      {
        return _businessWrapper.DoBusinessWork(() => { return DoGetArchive(context); });
      }
    }

    private ICredentialGroup DoGetArchive(IBelriZoOperationContext context)
    {
      using (var dataScope = new DataScope())
      {
        // Uses `Single`, unlike the archive and restore paths, which use `SingleOrDefault` and
        // report a missing settings row as "archive not enabled".
        IArchiveSettings archiveSettings = dataScope.Repository.Single<IArchiveSettings>();

        return archiveSettings.ArchiveFolder;
      }
    }

    // Enables and protects the Archive Folder
    public void EnableArchive(IBelriZoOperationContext context, bool blockInheritance, Guid? permissionSetId = null, Guid? roleId = null, Guid? userId = null)
    {
      {
        _businessWrapper.DoBusinessWork(() =>
          {
            DoEnableArchive(context, blockInheritance, permissionSetId, roleId, userId);
          }
        );
      }
    }

    /// <summary>
    /// Order: feature check, acting-user lookup, AdvancedFolderSettings permission, already-enabled
    /// check, then folder creation, optional access row, inheritance flag, settings update, audit
    /// and save.
    /// </summary>
    private void DoEnableArchive(IBelriZoOperationContext context, bool blockInheritance, Guid? permissionSetId, Guid? roleId, Guid? userId)
    {
      using (var dataScope = new DataScope())
      {
        // Without the AdvancedFolders feature the call is a silent no-op rather than an error.
        if (!PasswordServerActivation.HasFeature(PasswordServerActivation.AdvancedFolders))
        {
          return;
        }

        // The acting user is looked up by id. If no stored user matches, the call is rejected as
        // access denied.
        IUser actingUser = dataScope.Repository.SingleOrDefault<IUser>(context.ActingUser.GetUserId());
        if (actingUser == null)
        {
          throw new BLFaultExceptionAccessDenied("Cannot find the requested user.");
        }

        // Only users holding `AdvancedFolderSettingsPermission` may toggle the archive.
        var advFolders = new AdvancedFolderSettingsPermission();
        if (!actingUser.HasPermission(advFolders))
        {
          throw new BLFaultExceptionAccessDenied(String.Format(BelriZo_Website_Resources.Error_UserDoesNotHavePermission, actingUser.UserName, advFolders.Name));
        }

        IArchiveSettings archiveSettings = dataScope.Repository.Single<IArchiveSettings>();
        // Enabling twice is a no-op, so a second archive folder is never created while one is
        // active.
        if (archiveSettings.ArchiveEnabled)
        {
          return;
        }

        // The audit value is the text "true": `true.ToString()` gives "True", and `ToLower` turns
        // it into "true".
        var auditData = new AuditData { { "archiveEnabled", true.ToString().ToLower() } };

        // The new folder is placed directly under the root and takes its name from the localized
        // resource.
        ICredentialGroup newArchiveFolder = dataScope.Repository.New<ICredentialGroup>();
        ICredentialGroup rootFolder = CredentialGroup.GetRootGroup();

        newArchiveFolder.Name = BelriZo_Website_Resources.PasswordArchive;
        newArchiveFolder.Parent = rootFolder;
        // Flushed before the access row is built, so that `newArchiveFolder.Id` can be used as the
        // row's `CredentialObjectId`.
        dataScope.Repository.SaveAndFlush(newArchiveFolder);

        // Create access row if a permission set was selected
        if (permissionSetId != null)
        {
          // Grants the chosen permission set on the new folder to whichever of `roleId` and
          // `userId` the caller supplied. Both values are passed on unchanged.
          var accessRow = new AccessRow()
          {
            PermissionSetId = permissionSetId.Value,
            RoleId = roleId,
            UserId = userId,
            CredentialObjectId = newArchiveFolder.Id

          };

          // A `BLFaultException` from `CreateAccessRow` is audited as Denied and rethrown wrapped.
          // The folder saved above remains saved at that point.
          try
          {
            _securityBusinessLayer.CreateAccessRow(context, accessRow, null);
          }
          catch (BLFaultException e)
          {
            _auditService.Denied(context, AuditEventBase.PasswordArchiveToggled, new AuditObjects(auditData: auditData, gTargetCredentialObject: newArchiveFolder));
            throw new BLFaultException("Could not disable Archive. Error creating permissions for former Archive folder", e);
          }
        }

        // The inheritance flag is set only after the optional access row exists, and the folder is
        // saved a second time.
        newArchiveFolder.PermissionInheritanceBlocked = blockInheritance;
        dataScope.Repository.SaveAndFlush(newArchiveFolder);

        // The settings now point at the new folder. They are saved last, after the Success audit.
        archiveSettings.ArchiveFolder = newArchiveFolder;
        archiveSettings.ArchiveEnabled = true;

        _auditService.Success(context, AuditEventBase.PasswordArchiveToggled, new AuditObjects(auditData: auditData, gTargetCredentialObject: newArchiveFolder));

        dataScope.Repository.Save(archiveSettings);
      }
    }

    // Disables the Archive
    public void DisableArchive(IBelriZoOperationContext context, bool blockInheritance, Guid? permissionSetId = null, Guid? roleId = null, Guid? userId = null)
    {
      {
        _businessWrapper.DoBusinessWork(() =>
          {
            DoDisableArchive(context, blockInheritance, permissionSetId, roleId, userId);
          }
        );
      }
    }

    /// <summary>
    /// Mirrors `DoEnableArchive`'s checks. It then optionally rebuilds the archive folder's
    /// permissions, clears archive markers inside it, and detaches it from the settings.
    /// </summary>
    private void DoDisableArchive(IBelriZoOperationContext context, bool blockInheritance, Guid? permissionSetId, Guid? roleId, Guid? userId)
    {
      using (var dataScope = new DataScope())
      {
        if (!PasswordServerActivation.HasFeature(PasswordServerActivation.AdvancedFolders))
        {
          return;
        }

        IUser actingUser = dataScope.Repository.SingleOrDefault<IUser>(context.ActingUser.GetUserId());
        if (actingUser == null)
        {
          throw new BLFaultExceptionAccessDenied("Cannot find the requested user.");
        }

        var advFolders = new AdvancedFolderSettingsPermission();
        if (!actingUser.HasPermission(advFolders))
        {
          throw new BLFaultExceptionAccessDenied(String.Format(BelriZo_Website_Resources.Error_UserDoesNotHavePermission, actingUser.UserName, advFolders.Name));
        }

        IArchiveSettings archiveSettings = dataScope.Repository.Single<IArchiveSettings>();
        // Disabling an archive that is not enabled is a no-op.
        if (!archiveSettings.ArchiveEnabled)
        {
          return;
        }

        var auditData = new AuditData { { "archiveEnabled", false.ToString().ToLower() } };
        ICredentialGroup archiveGroup = archiveSettings.ArchiveFolder;
        // Permissions are rebuilt only if the requested inheritance flag differs from the current
        // one, or a new permission set is given. Example: the folder is blocked, and the call
        // passes `blockInheritance=true` with `permissionSetId=null`; this block is skipped and
        // the existing access rows stay.
        if (blockInheritance != archiveGroup.PermissionInheritanceBlocked || permissionSetId != null)
        {
          // Every existing access row on the archive folder is deleted before any new one is
          // added.
          foreach (IAccessRow accessRow in archiveGroup.AccessRows)
          {
            dataScope.Repository.Delete(accessRow);
          }

          // Inheritance is cleared and flushed before the new row is created. The requested value
          // is applied afterwards.
          archiveGroup.PermissionInheritanceBlocked = false;
          dataScope.Repository.SaveAndFlush(archiveGroup);

          // Create access row if a permission set was selected
          if (permissionSetId != null)
          {
            // Same shape as in `DoEnableArchive`, but the access row targets the existing archive
            // folder.
            var accessRow = new AccessRow()
            {
              PermissionSetId = permissionSetId.Value,
              RoleId = roleId,
              UserId = userId,
              CredentialObjectId = archiveGroup.Id

            };

            try
            {
              _securityBusinessLayer.CreateAccessRow(context, accessRow, null);
            }
            catch (BLFaultException e)
            {
              _auditService.Denied(context, AuditEventBase.PasswordArchiveToggled, new AuditObjects(auditData: auditData, gTargetCredentialObject: archiveGroup));
              throw new BLFaultException("Could not disable Archive. Error creating permissions for former Archive folder", e);
            }
          }

          // Applies the caller's inheritance choice once the access rows have been replaced.
          archiveGroup.PermissionInheritanceBlocked = blockInheritance;
        }

        // Prepare for removal (restoration to previous group)
        PrepareCredentialGroupForRestore(archiveGroup);

        // The preceding restore preparation has already cleared the archive markers of items
        // inside the folder. Those items stay where they are, and the folder itself becomes an
        // ordinary folder once the settings drop the reference.
        archiveSettings.ArchiveFolder = null;
        archiveSettings.ArchiveEnabled = false;

        // Audited as a success before the settings row is saved.
        _auditService.Success(context, AuditEventBase.PasswordArchiveToggled, new AuditObjects(auditData: auditData, gTargetCredentialObject: archiveGroup));

        dataScope.Repository.Save(archiveSettings);
      }
    }

    /// <summary>
    /// With `cascade` true, the ArchiveEntries permission check on the entry's parent folder is
    /// skipped. The feature, settings, existence and comment checks still run.
    /// </summary>
    public void ArchiveCredential(
      IBelriZoOperationContext dataContext,
      Guid credentialId,
      bool cascade = false,
      string usageComment = null)
    {
      {
        _businessWrapper.DoBusinessWork(() =>
          {
            DoArchiveCredential(dataContext, credentialId, cascade, usageComment);
          }
        );
      }
    }

    /// <summary>
    /// Checks the feature, the enabled settings, the entry's existence, any required comment and,
    /// unless cascading, the parent permission. It then notifies, strips the entry and moves it
    /// into the archive folder.
    /// </summary>
    private void DoArchiveCredential(
      IBelriZoOperationContext dataContext,
      Guid credentialId,
      bool cascade = false,
      string usageComment = null)
    {
      using (var dataScope = new DataScope())
      {
        if (!PasswordServerActivation.HasFeature(PasswordServerActivation.AdvancedFolders))
        {
          return;
        }

        // Get current user
        IUser actingUser = dataContext.LoadActingUser(dataScope.Repository);
        // A missing settings row and a disabled archive both produce the same "not enabled" error.
        IArchiveSettings archiveSettings = dataScope.Repository.SingleOrDefault<IArchiveSettings>();
        if (archiveSettings == null || !archiveSettings.ArchiveEnabled)
        {
          throw new BLFaultException(BelriZo_Website_Resources.Archive_Error_NotEnabled);
        }

        // The entry is loaded from the repository by id; an unknown id is rejected as an invalid
        // argument.
        ICredential credential = dataScope.Repository.SingleOrDefault<ICredential>(credentialId);
        if (credential == null)
        {
          throw new BLFaultExceptionInvalidArgument("Cannot find the requested entry.");
        }
        
        // A whitespace-only comment counts as missing when the ArchiveEntries comment rule
        // applies. This check runs before the permission check.
        if (RequireCommentHelper.IsCommentRequired(actingUser, credentialId, ct => ct.ArchiveEntries) && String.IsNullOrWhiteSpace(usageComment))
        {
          throw new BLFaultExceptionRequireComment("Comment required.");
        }

        if (!cascade)
        {
          if (!_accessVerifier.UserHasPermissionOnParent(actingUser, credentialId, p => p.ArchiveEntries))
          {
            // The denial is audited with the entry as the target before the exception is thrown.
            _auditService.Denied(dataContext, AuditEventBase.CredentialDeleted, new AuditObjects(usageComment: usageComment, gTargetCredentialObject: credential));
            throw new BLFaultExceptionAccessDenied(
              "Access denied. \"" + actingUser.UserName +
              "\" does not have permission to archive the entry \"" + credential.Name + "\".");
          }
        }

        // The notification is built and sent before the entry is stripped and moved, so it is
        // created while the entry still sits in its original folder.
        IBelriZoNotificationArgs notificationArgs = BelriZoNotificationArgs.Create(credential, x => x.ArchiveEntries, "Archived Entry");
        _notificationService.Send(dataContext, notificationArgs, usageComment);

        // Deletes notifications, require-comment rules and access rows, unlinks users from the
        // entry's access tokens, clears inheritance blocking, and clears the scheduled credential
        // host.
        PrepareCredentialForArchive(credential);

        // Move the credential to the Archive
        credential.ArchivedFromGroup = credential.CredentialGroup.Id;
        // `ArchivedFromGroup` is set while `CredentialGroup` still points at the original folder.
        // Restore uses a non-null value as proof that the entry is archived.
        credential.ArchivedOnDate = DateTimeOffset.Now;
        // The entry is moved into the current archive folder.
        credential.CredentialGroup = archiveSettings.ArchiveFolder;

        _auditService.Success(dataContext, AuditEventBase.CredentialArchived, new AuditObjects(usageComment: usageComment, gTargetCredentialObject: credential));

        // Audited as a success, then saved and flushed.
        dataScope.Repository.SaveAndFlush(credential);
      }
    }

    /// <summary>
    /// Archives a folder together with its entire subtree.
    /// </summary>
    public void ArchiveCredentialGroup(
      IBelriZoOperationContext dataContext,
      Guid credentialGroupId,
      string usageComment = null)
    {
      {
        _businessWrapper.DoBusinessWork(() => 
          {
            DoArchiveCredentialGroup(dataContext, credentialGroupId, usageComment);
          }
        );
      }
    }

    /// <summary>
    /// Every check runs before any data changes: feature, settings, existence, root,
    /// already-archived, comment, parent permission, subtree folders, subtree entries, and archive
    /// folder presence.
    /// </summary>
    public void DoArchiveCredentialGroup(
      IBelriZoOperationContext dataContext,
      Guid credentialGroupId,
      string usageComment = null)
    {
      // A console line is written before each step of the operation.
      Console.WriteLine("ArchiveGroup - Get Scope");
      using (var dataScope = new DataScope())
      {
        // Check for correct feature
        Console.WriteLine("ArchiveGroup - Check License Feature");
        if (!PasswordServerActivation.HasFeature(PasswordServerActivation.AdvancedFolders))
        {
          return;
        }

        // Get current user
        Console.WriteLine("ArchiveGroup - Get User");
        IUser actingUser = dataContext.LoadActingUser(dataScope.Repository);

        // Get the archive folder
        Console.WriteLine("ArchiveGroup - Check Settings");
        IArchiveSettings archiveSettings = dataScope.Repository.SingleOrDefault<IArchiveSettings>();
        if (archiveSettings == null || !archiveSettings.ArchiveEnabled)
        {
          Console.WriteLine("ArchiveGroup - Throw BLFaultException");
          throw new BLFaultException(BelriZo_Website_Resources.Archive_Error_NotEnabled);
        }

        // Get the credential group to delete
        Console.WriteLine("ArchiveGroup - Check Group Exists");
        ICredentialGroup credentialGroupToDelete = dataScope.Repository.SingleOrDefault<ICredentialGroup>(credentialGroupId);
        if (credentialGroupToDelete == null)
        {
          Console.WriteLine("ArchiveGroup - Throw BLFaultExceptionInvalidArgument");
          throw new BLFaultExceptionInvalidArgument("Cannot find the requested folder.");
        }

        // The root folder cannot be archived
        Console.WriteLine("ArchiveGroup - Check Group Is Not Root");
        // The root folder has no parent to record in `ArchivedFromGroup`, and it is rejected
        // outright.
        if (credentialGroupToDelete.IsRoot)
        {
          Console.WriteLine("ArchiveGroup - Throw BLFaultExceptionInvalidArgument");
          throw new BLFaultExceptionInvalidArgument(BelriZo_Website_Resources.Archive_Error_CannotArchiveRoot);
        }

        // Rejects the archive folder itself and any folder already carrying `ArchivedFromGroup`,
        // so a folder cannot be archived twice. The null guard on `ArchiveFolder` avoids
        // dereferencing a missing archive.
        if ((archiveSettings.ArchiveFolder != null && credentialGroupToDelete.Id == archiveSettings.ArchiveFolder.Id) || credentialGroupToDelete.ArchivedFromGroup != null)
        {
          throw new BLFaultExceptionInvalidArgument("You cannot archive the Archive or a folder that is already archived.");
        }

        // Check for comment
        Console.WriteLine("ArchiveGroup - Check Comment Required");
        if (RequireCommentHelper.IsCommentRequired(actingUser, credentialGroupId, ct => ct.ArchiveFolders) && String.IsNullOrWhiteSpace(usageComment))
        {
          Console.WriteLine("ArchiveGroup - Throw BLFaultExceptionRequireComment");
          throw new BLFaultExceptionRequireComment("Comment required.");
        }

        // Check for access to Archive on parent
        Console.WriteLine("ArchiveGroup - Check Archive Permission on parent");
        // Requires the ArchiveFolders permission on the folder's parent. The error message names
        // that parent.
        if (!_accessVerifier.UserHasPermissionOnParent(actingUser, credentialGroupId, p => p.ArchiveFolders))
        {
          Console.WriteLine("ArchiveGroup - Audit Denied");
          _auditService.Denied(dataContext, AuditEventBase.CredentialGroupArchived, new AuditObjects(usageComment: usageComment, gTargetCredentialObject: credentialGroupToDelete));
          Console.WriteLine("ArchiveGroup - Throw BLFaultExceptionAccessDenied");
          throw new BLFaultExceptionAccessDenied(string.Format("Access denied. \"{0}\" does not have permission to archive folders from \"{1}\".", actingUser.UserName, credentialGroupToDelete.Parent.Name));
        }

        // Check for archive permission in group subtree
        Console.WriteLine("ArchiveGroup - Check can archive group");
        // When `CantArchiveGroups` returns true, the whole operation is refused; nothing has been
        // changed yet.
        if (CantArchiveGroups(credentialGroupToDelete, actingUser))
        {
          Console.WriteLine("ArchiveGroup - Audit Denied");
          _auditService.Denied(dataContext, AuditEventBase.CredentialGroupDeleted, new AuditObjects(usageComment: usageComment, gTargetCredentialObject: credentialGroupToDelete));
          throw new BLFaultExceptionAccessDenied(
            String.Format(
              "Access denied. \"{0}\" does not have permission to archive hidden folder inside \"{1}\".",
              actingUser.UserName, credentialGroupToDelete.Name));
        }

        // Check for archive permission on entries in group subtree
        Console.WriteLine("ArchiveGroup - Check can archive entries in group");
        // The same refusal applies when `CantArchiveEntries` returns true for the subtree.
        if (CantArchiveEntries(credentialGroupToDelete, actingUser))
        {
          Console.WriteLine("ArchiveGroup - Audit Denied");
          _auditService.Denied(dataContext, AuditEventBase.CredentialGroupDeleted, new AuditObjects(usageComment: usageComment, gTargetCredentialObject: credentialGroupToDelete));
          throw new BLFaultExceptionAccessDenied(
            String.Format(
              "Access denied. \"{0}\" does not have permission to archive hidden entry inside \"{1}\".",
              actingUser.UserName, credentialGroupToDelete.Name));
        }

        // The archive can be flagged enabled while `ArchiveFolder` is null. That case is rejected
        // here, as the last check before any change.
        if (archiveSettings.ArchiveFolder == null)
        {
          Console.WriteLine("ArchiveGroup - Throw BLFaultException: Archive_Error_NotEnabled");
          throw new BLFaultException(BelriZo_Website_Resources.Archive_Error_NotEnabled);
        }
        
        Console.WriteLine("ArchiveGroup - Audit Success");
        // The success audit is written before the subtree is prepared and moved.
        _auditService.Success(dataContext, AuditEventBase.CredentialGroupArchived, new AuditObjects(usageComment: usageComment, gTargetCredentialObject: credentialGroupToDelete));

        Console.WriteLine("ArchiveGroup - Prepare For Archive");
        // The folder's original parent id is passed down, so every descendant records the archived
        // folder's former parent rather than its own. Example: archive B under A, where B contains
        // folder C holding entry e; B, C and e all get `ArchivedFromGroup = A.Id`.
        PrepareCredentialGroupForArchive(credentialGroupToDelete, credentialGroupToDelete.Parent.Id);

        Console.WriteLine("ArchiveGroup - Move to Archive");
        // Move the group to the Archive
        credentialGroupToDelete.Owner = null;
        // Recorded before `Parent` is reassigned. After the reassignment, `Parent.Id` would be the
        // archive folder's id.
        credentialGroupToDelete.ArchivedFromGroup = credentialGroupToDelete.Parent.Id;
        credentialGroupToDelete.ArchivedOnDate = DateTimeOffset.Now;
        // Only the top folder is re-parented; its descendants move with it.
        credentialGroupToDelete.Parent = archiveSettings.ArchiveFolder;

        Console.WriteLine("ArchiveGroup - Save and Flush");
        // Saved and flushed before the notification is sent.
        dataScope.Repository.SaveAndFlush(credentialGroupToDelete);

        Console.WriteLine("ArchiveGroup - Send notification");
        // Unlike the single-entry path, the notification is created after the folder has been
        // moved under the archive.
        IBelriZoNotificationArgs notificationArgs = BelriZoNotificationArgs.Create(credentialGroupToDelete, x => x.ArchiveFolders, "Archived Folder");
        _notificationService.Send(dataContext, notificationArgs, usageComment);
      }
    }

    /// <summary>
    /// Recursive and depth-first. It strips the group, prepares its allowed credential hosts for
    /// removal, then processes child groups and entries. The group's own archive markers are set by
    /// its caller.
    /// </summary>
    private void PrepareCredentialGroupForArchive(ICredentialGroup credentialGroup, Guid parentId)
    {
      PrepareCredentialObjectForArchive(credentialGroup);
      
      // Each allowed credential host goes to the auto-change layer together with the shared
      // business wrapper.
      foreach (ICredentialHost credentialHost in credentialGroup.AllowedCredentialHosts)
      {
        _autoChangeBusinessLayer.PrepareCredentialHostForRemoval(_businessWrapper, credentialHost);
      }

      // Each child's subtree is prepared before the child's own markers are set. All descendants
      // receive the same `parentId`.
      foreach (ICredentialGroup childGroup in credentialGroup.Children)
      {
        PrepareCredentialGroupForArchive(childGroup, parentId);

        childGroup.ArchivedFromGroup = parentId;
        childGroup.ArchivedOnDate = DateTimeOffset.Now;
      }

      // Entries here go through `PrepareCredentialObjectForArchive`, not
      // `PrepareCredentialForArchive`. Their access-token links and scheduled credential host are
      // left as they are in this path.
      foreach (ICredential credential in credentialGroup.Credentials)
      {
        PrepareCredentialObjectForArchive(credential);

        credential.ArchivedFromGroup = parentId;
        credential.ArchivedOnDate = DateTimeOffset.Now;
        credential.PermissionInheritanceBlocked = false;
      }

      // After archiving, neither the group nor any entry in the subtree blocks permission
      // inheritance.
      credentialGroup.PermissionInheritanceBlocked = false;
    }

    /// <summary>
    /// Single-entry preparation: the shared object cleanup, plus access-token and scheduling
    /// cleanup that the folder path does not perform.
    /// </summary>
    private void PrepareCredentialForArchive(ICredential credential)
    {
      using (var dataScope = new DataScope())
      {
        PrepareCredentialObjectForArchive(credential);

        // Remove the credential from every access token
        foreach (var user in credential.CredentialAccessTokens.SelectMany(t => t.Users).ToList())
        {
          // Every user linked to any of the entry's access tokens loses that link and is saved.
          // `ToList` materializes the users before the loop changes them.
          user.CredentialAccessToken = null;
          dataScope.Repository.SaveAndFlush(user);
        }

        credential.PermissionInheritanceBlocked = false;
        // The entry is no longer tied to a scheduled credential host once archived.
        credential.ScheduledCredentialHost = null;
      }
    }

    /// <summary>
    /// Strips an entry or folder of its notifications, require-comment rules and access rows,
    /// within its own `DataScope`.
    /// </summary>
    private void PrepareCredentialObjectForArchive(ICredentialObject credentialObject)
    {
      using (var dataScope = new DataScope())
      {
        // Remove notifications
        foreach (INotification notification in credentialObject.Notifications.ToList())
        {
          // The loop walks a `ToList` copy, so it can remove items from `Notifications` while
          // iterating. Each notification is prepared, detached, then deleted.
          notification.PrepareNotificationForRemoval();
          credentialObject.Notifications.Remove(notification);
          dataScope.Repository.Delete(notification);
        }

        // Remove require comments
        foreach (IRequireComment requireComment in credentialObject.RequireComments.ToList())
        {
          // Same copy-then-remove pattern for require-comment rules.
          requireComment.PrepareRequireCommentForRemoval();
          credentialObject.RequireComments.Remove(requireComment);
          dataScope.Repository.Delete(requireComment);
        }

        // Remove access rows
        foreach (IAccessRow accessRow in credentialObject.AccessRows)
        {
          // Access rows are iterated directly and deleted through the repository without being
          // removed from the collection. Implicit visibility granted by each row is removed before
          // the row is deleted.
          CredentialObjectVisibilityService.RemoveImplicitVisibilityForRow(dataScope.Repository, accessRow);
          dataScope.Repository.Delete(accessRow);
        }
      }
    }

    /// <summary>
    /// The passed `Credential` supplies two things: its `Id` selects the stored archived entry, and
    /// its `CredentialGroupId` names the destination folder.
    /// </summary>
    public void RestoreCredential(IBelriZoOperationContext dataContext, Credential credential, string usageComment = null)
    {
      {
        _businessWrapper.DoBusinessWork(() => 
          {
            DoRestoreCredential(dataContext, credential, usageComment);
          }
        );
      }
    }

    private void DoRestoreCredential(
      IBelriZoOperationContext dataContext,
      Credential sourceCredential,
      string usageComment = null)
    {
      using (var dataScope = new DataScope())
      {
        if (!PasswordServerActivation.HasFeature(PasswordServerActivation.AdvancedFolders))
        {
          return;
        }

        // Get current user
        IUser actingUser = dataContext.LoadActingUser(dataScope.Repository);

        IArchiveSettings archiveSettings = dataScope.Repository.SingleOrDefault<IArchiveSettings>();
        if (archiveSettings == null || !archiveSettings.ArchiveEnabled)
        {
          throw new BLFaultException(BelriZo_Website_Resources.Archive_Error_NotEnabled);
        }

        // The stored entry is loaded separately from the passed object. Its `ArchivedFromGroup`
        // must be set, or it is not archived.
        ICredential restoreCredential = dataScope.Repository.SingleOrDefault<ICredential>(sourceCredential.Id);
        if (restoreCredential == null) 
        {
          throw new BLFaultExceptionInvalidArgument("Cannot find the requested entry.");
        }
        if (restoreCredential.ArchivedFromGroup == null)
        {
          throw new BLFaultExceptionInvalidArgument("The entry has not been archived.");
        }

        // The destination comes from the caller's object, not from `ArchivedFromGroup`, so an
        // entry can be restored to a folder other than its original one.
        ICredentialGroup parentCredentialGroup = dataScope.Repository.SingleOrDefault<ICredentialGroup>(sourceCredential.CredentialGroupId);
        if (parentCredentialGroup == null)
        {
          throw new BLFaultExceptionInvalidArgument("Cannot find the destination group.");
        }

        // The folder the entry currently sits in, normally the archive or an archived folder. It
        // is used in error messages and in the notification.
        ICredentialGroup sourceCredentialGroup = dataScope.Repository.SingleOrDefault<ICredentialGroup>(restoreCredential.CredentialGroup.Id);
        if (sourceCredentialGroup == null)
        {
          throw new BLFaultExceptionInvalidArgument("Cannot find the folder from which the requested folder is being restored from.");
        }

        // Only allow restoring to un-archived folders
        if (parentCredentialGroup.Id == archiveSettings.ArchiveFolder.Id || parentCredentialGroup.ArchivedFromGroup != null)
        {
          // Reached when the destination is the archive folder itself or any folder carrying
          // `ArchivedFromGroup`.
          _auditService.Denied(dataContext, AuditEventBase.CredentialMoved, new AuditObjects(usageComment: usageComment, gTargetCredentialObject: restoreCredential, gDestCredentialObject: parentCredentialGroup));
          throw new BLFaultExceptionAccessDenied("Access denied. You cannot restore an entry into an archived folder or the Archive.");
        }

        // Check move permission on the folder the entry is being restored from
        if (!_accessVerifier.UserHasPermissionOnParent(actingUser, restoreCredential.Id, p => p.MoveEntries))
        {
          // Taking an entry out requires MoveEntries on its current parent folder.
          _auditService.Denied(dataContext, AuditEventBase.CredentialMoved, new AuditObjects(usageComment: usageComment, gTargetCredentialObject: restoreCredential, gDestCredentialObject: parentCredentialGroup));
          throw new BLFaultExceptionAccessDenied("Access denied. \"" + actingUser.UserName +
                                                 "\" requires MoveEntries permission on folder \"" + sourceCredentialGroup.Name + "\".");
        }

        // Check move permission
        if ((restoreCredential.ArchivedFromGroup != parentCredentialGroup.Id && !_accessVerifier.UserHasPermissionOnObject(actingUser, parentCredentialGroup.Id, p => p.MoveEntries))
          || !_accessVerifier.UserHasPermissionOnObject(actingUser, parentCredentialGroup.Id, p => p.AddEntries))
        {
          // AddEntries on the destination is always required. MoveEntries on the destination is
          // also required when it differs from the original folder. Example: archived from X;
          // restoring to X needs only AddEntries on X, while restoring to Y needs both permissions
          // on Y.
          _auditService.Denied(dataContext, AuditEventBase.CredentialMoved, new AuditObjects(usageComment: usageComment, gTargetCredentialObject: restoreCredential, gDestCredentialObject: parentCredentialGroup));
          throw new BLFaultExceptionAccessDenied("Access denied. \"" + actingUser.UserName +
                                                 "\" requires AddEntries or MoveEntries permission on folder \"" + parentCredentialGroup.Name + "\".");
        }

        // Audited as a success before any change is made.
        _auditService.Success(dataContext, AuditEventBase.CredentialRestored, new AuditObjects(usageComment: usageComment, gTargetCredentialObject: restoreCredential, gDestCredentialObject: parentCredentialGroup));

        // Deletes the entry's access rows and clears `ArchivedFromGroup` and `ArchivedOnDate`
        // before the entry is moved.
        PrepareCredentialObjectForRestore(restoreCredential);

        // Switch the parent credential group to the restored one and save
        restoreCredential.CredentialGroup = parentCredentialGroup;

        // Saved and flushed before the notification is sent.
        dataScope.Repository.SaveAndFlush(restoreCredential);

        // The notification carries the MoveEntries permission selector and the folder the entry
        // came from.
        IBelriZoNotificationArgs notificationArgs = BelriZoNotificationArgs.Create(restoreCredential, x => x.MoveEntries, "Restored Entry", sourceCredentialGroup);
        _notificationService.Send(dataContext, notificationArgs, usageComment);
      }
    }

    /// <summary>
    /// The passed `CredentialGroup` supplies the folder's id and, through `ParentId`, the
    /// destination parent.
    /// </summary>
    public void RestoreCredentialGroup(IBelriZoOperationContext dataContext, CredentialGroup sourceCredentialGroup, string usageComment = null)
    {
      {
        _businessWrapper.DoBusinessWork(() =>
          {
            DoRestoreCredentialGroup(dataContext, sourceCredentialGroup, usageComment);
          }
        );
      }
    }

    /// <summary>
    /// Same shape as entry restore. It adds a circular-reference check, uses folder permissions,
    /// and clears markers across the whole subtree. The folder is looked up before the settings
    /// check.
    /// </summary>
    private void DoRestoreCredentialGroup(
      IBelriZoOperationContext dataContext,
      CredentialGroup sourceCredentialGroup,
      string usageComment = null)
    {
      using (var dataScope = new DataScope())
      {
        if (!PasswordServerActivation.HasFeature(PasswordServerActivation.AdvancedFolders))
        {
          return;
        }

        ICredentialGroup restoreCredentialGroup = dataScope.Repository.SingleOrDefault<ICredentialGroup>(sourceCredentialGroup.Id);
        if (restoreCredentialGroup == null)
        {
          throw new BLFaultExceptionInvalidArgument("Cannot find the requested folder.");
        }

        IArchiveSettings archiveSettings = dataScope.Repository.SingleOrDefault<IArchiveSettings>();
        if (archiveSettings == null || !archiveSettings.ArchiveEnabled)
        {
          throw new BLFaultException(BelriZo_Website_Resources.Archive_Error_NotEnabled);
        }

        if (restoreCredentialGroup.ArchivedFromGroup == null)
        {
          throw new BLFaultExceptionInvalidArgument("The folder has not been archived.");
        }

        // Get current user
        IUser actingUser = dataContext.LoadActingUser(dataScope.Repository);

        // The destination parent is read from the caller's object, not from `ArchivedFromGroup`.
        ICredentialGroup parentCredentialGroup = dataScope.Repository.SingleOrDefault<ICredentialGroup>(sourceCredentialGroup.ParentId);
        if (parentCredentialGroup == null)
        {
          throw new BLFaultExceptionInvalidArgument("Cannot find the folder to which the requested folder is being restored to.");
        }

        // The folder's current parent, normally the archive folder. It is named in errors and
        // passed to the notification.
        ICredentialGroup sourceCredentialGroup2 = dataScope.Repository.SingleOrDefault<ICredentialGroup>(restoreCredentialGroup.Parent.Id);
        if (sourceCredentialGroup2 == null)
        {
          throw new BLFaultExceptionInvalidArgument("Cannot find the folder from which the requested folder is being restored from.");
        }

        // Check for circular reference
        if (CredentialGroup.MoveCreatesCircularReference(restoreCredentialGroup, parentCredentialGroup))
        {
          // Refuses a destination that `MoveCreatesCircularReference` reports for this folder,
          // such as the folder's own sub-folder.
          throw new BLFaultExceptionInvalidArgument(
          String.Format("You cannot move \"{0}\"" + " into \"{1}\" because you cannot " + "move a folder to its own sub-folder.", restoreCredentialGroup.Name, parentCredentialGroup.Name));
        }

        // A folder cannot be restored into the archive folder or into any folder carrying
        // `ArchivedFromGroup`.
        if (parentCredentialGroup.Id == archiveSettings.ArchiveFolder.Id || parentCredentialGroup.ArchivedFromGroup != null)
        {
          _auditService.Denied(dataContext, AuditEventBase.CredentialGroupMoved, new AuditObjects(usageComment:usageComment, gTargetCredentialObject: restoreCredentialGroup, gDestCredentialObject: parentCredentialGroup));
          throw new BLFaultExceptionAccessDenied("Access denied. You cannot restore a folder into an archived folder or the Archive.");
        }

        // Check move permission on the folder the folder is being restored from
        if (!_accessVerifier.UserHasPermissionOnParent(actingUser, restoreCredentialGroup.Id, p => p.MoveFolders))
        {
          // Taking a folder out requires MoveFolders on its current parent.
          _auditService.Denied(dataContext, AuditEventBase.CredentialGroupMoved, new AuditObjects(usageComment: usageComment, gTargetCredentialObject: restoreCredentialGroup, gDestCredentialObject: parentCredentialGroup));
          throw new BLFaultExceptionAccessDenied("Access denied. \"" + actingUser.UserName +
                                                 "\" requires MoveFolders permission on folder \"" + sourceCredentialGroup2.Name + "\".");
        }

        // Check move and add permissions
        if ((restoreCredentialGroup.ArchivedFromGroup != parentCredentialGroup.Id && !_accessVerifier.UserHasPermissionOnObject(actingUser, parentCredentialGroup.Id, p => p.MoveFolders))
          || !_accessVerifier.UserHasPermissionOnObject(actingUser, parentCredentialGroup.Id, p => p.AddFolders))
        {
          // AddFolders on the destination is always required, and MoveFolders as well when the
          // destination is not the original folder.
          _auditService.Denied(dataContext, AuditEventBase.CredentialGroupMoved, new AuditObjects(usageComment: usageComment, gTargetCredentialObject: restoreCredentialGroup, gDestCredentialObject: parentCredentialGroup));
          throw new BLFaultExceptionAccessDenied("Access denied. \"" + actingUser.UserName +
                                                 "\" requires AddFolders or MoveFolders permission on folder \"" + parentCredentialGroup.Name + "\".");
        }

        _auditService.Success(dataContext, AuditEventBase.CredentialGroupRestored, new AuditObjects(usageComment: usageComment, gTargetCredentialObject: restoreCredentialGroup, gDestCredentialObject: parentCredentialGroup));

        // Clears markers and access rows throughout the subtree before the folder is re-parented.
        PrepareCredentialGroupForRestore(restoreCredentialGroup);

        // Switch the parent credential group to the restored one and save
        restoreCredentialGroup.Parent = parentCredentialGroup;

        dataScope.Repository.SaveAndFlush(restoreCredentialGroup);
        
        // The notification names the folder the group was taken from.
        IBelriZoNotificationArgs notificationArgs = BelriZoNotificationArgs.Create(restoreCredentialGroup, x => x.MoveFolders, "Restored Folder", sourceCredentialGroup2);
        _notificationService.Send(dataContext, notificationArgs, usageComment);
      }
    }

    /// <summary>
    /// Recursive. Every entry in the subtree loses its access rows and archive markers. A folder is
    /// cleared only if it carries `ArchivedFromGroup`. When disabling the archive, the archive
    /// folder itself is not marked, so its own access rows survive this pass.
    /// </summary>
    private void PrepareCredentialGroupForRestore(ICredentialGroup credentialGroup)
    {
      foreach (ICredentialGroup childGroup in credentialGroup.Children)
      {
        PrepareCredentialGroupForRestore(childGroup);
      }

      foreach (ICredential credential in credentialGroup.Credentials)
      {
        PrepareCredentialObjectForRestore(credential);
      }

      // Clear restore info if the group was archived
      if (credentialGroup.ArchivedFromGroup != null)
      {
        PrepareCredentialObjectForRestore(credentialGroup);
      }
    }

    /// <summary>
    /// Deletes each access row after removing the implicit visibility it granted, then resets both
    /// archive markers to null, which makes the object count as not archived.
    /// </summary>
    private void PrepareCredentialObjectForRestore(ICredentialObject credentialObject)
    {
      using (var dataScope = new DataScope())
      {
        foreach (IAccessRow accessRow in credentialObject.AccessRows)
        {
          CredentialObjectVisibilityService.RemoveImplicitVisibilityForRow(dataScope.Repository, accessRow);
          dataScope.Repository.Delete(accessRow);
        }

        credentialObject.ArchivedFromGroup = null;
        credentialObject.ArchivedOnDate = null;
      }
    }
  }
}
