/*
 * Bulk action that re-synchronises directory-backed roles from their directories.
 * LoadAdditionalData opens and binds one connection per distinct directory among the selected
 * roles and stores, under the directory name in a SyncAdditionalData, either the bound connection
 * or a warning. Preview and Execute look each role's directory up in that shared object: Preview
 * reports whether the group's name and membership already match, and Execute hands the role and
 * its connection to the injected directory sync. CleanupAdditionalData disposes the stored
 * connections, and the start and complete events carry only the context and entity count.
 */
namespace BeltaTor.Enterprise.BulkActions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using MelveTec;
    using BeltaTor.Model;
    using Pleasant.Events.Domain;
    using BeltaTor.Context;
    using BeltaTor.Enterprise.Events;
    using BeltaTor.Enterprise.Model;
    using BeltaTor.Localization;
    using Pleasant.Logging;
    using BeltaTor.DirectoryServices;

    public class SyncRoles : BulkAction<IRole, object, SyncAdditionalData, BulkRolePreviewSync, IIdentityOperationContext>, ISyncRoles
    {
        /// <summary>
        /// Used only to log disposal failures in CleanupAdditionalData.
        /// </summary>
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();
        
        private IDirectorySync Sync { get; }

        private IDirectoryConnectionFactory ConnectionFactory { get; }

        public SyncRoles(IDirectorySync directorySync, IDirectoryConnectionFactory connectionFactory)
        {
            Sync = directorySync;
            ConnectionFactory = connectionFactory;
        }
        
        protected override void FireStartEvent(IIdentityOperationContext context, object options, int count)
        {
            // The options argument is ignored; role sync takes no options, so the event carries
            // just the acting context and count.
            DomainEvents.Raise(new BulkRoleSyncEventStart(context, count));
        }

        protected override void FireCompleteEvent(IIdentityOperationContext context, object options, int count)
        {
            DomainEvents.Raise(new BulkRoleSyncEventComplete(context, count));
        }
        
        protected override SyncAdditionalData LoadAdditionalData(IIdentityOperationContext context, DataRepository repo, object options, IEnumerable<IRole> entities)
        {
            // The configuration check runs before any directory connection is created.
            context.Config.ThrowIfDirectorySupportDisabled();

            var result = new SyncAdditionalData();
            // Distinct gives one connection per directory even when many roles share it; roles
            // with no directory are skipped here and rejected separately by Execute and Preview.
            foreach (var directory in entities.Select(r => r.Directory).Distinct().Where(directory => directory != null))
            {
                var connection = this.ConnectionFactory.CreateDirectoryConnection(directory, context.Config);
                
                // Credentials stay null when the directory allows default credentials; otherwise
                // its stored username and plain-text password are used for the bind.
                DirectoryCredentials credentials = null;
                if (!directory.AllowDefaultCredentials)
                {
                    credentials = new DirectoryCredentials(directory.Username, directory.PlainTextPassword);
                }

                try
                {
                    // A failed bind or a thrown exception does not stop the loop: that connection
                    // is disposed at once and only a warning is kept, so later lookups find the
                    // directory either as a connection or as a warning.
                    if (connection.Bind(credentials))
                    {
                        result.Connections.Add(directory.Name, connection);
                    }
                    else
                    {
                        connection.Dispose();
                        result.WarningMessages.Add(directory.Name, string.Format(BeltaTor_Resources.UnableToBindTo, directory.Name));
                    }
                }
                catch (Exception ex)
                {
                    connection.Dispose();
                    result.WarningMessages.Add(directory.Name, ex.Message);
                }
            }

            return result;
        }

        protected override BulkExecuteResult Execute(IIdentityOperationContext context, DataRepository repo, IRole role, object options, SyncAdditionalData syncData, IEnumerable<IRole> entities)
        {
            if (role.Directory == null)
            {
                return BulkExecuteResult.Failure(role, BeltaTor_Resources.NotDirectoryRole);
            }

            // No connection means loading recorded a warning under the same name, so syncData must
            // have been built from a role set that included this role.
            if (!syncData.Connections.ContainsKey(role.Directory.Name))
            {
                return BulkExecuteResult.Failure(role, syncData.WarningMessages[role.Directory.Name]);
            }

            try
            {
                this.Sync.SyncRole(context, syncData.Connections[role.Directory.Name], role);

                return BulkExecuteResult.Passed(role);
            }
            catch (Exception ex)
            {
                return BulkExecuteResult.Failure(role, ex.Message);
            }
        }

        protected override BulkRolePreviewSync Preview(IIdentityOperationContext context, DataRepository repo, IRole role, object options, SyncAdditionalData syncData, IEnumerable<IRole> entities)
        {
            var model = new BulkRolePreviewSync { Id = role.Id, Name = role.Name };
            if (role.Directory == null)
            {
                model.Status = BulkPropertyEnum.CannotChange;
                model.WarningMessage = BeltaTor_Resources.PreviewNotDirectoryRole;
                return model;
            }

            if (!syncData.Connections.ContainsKey(role.Directory.Name))
            {
                model.Status = BulkPropertyEnum.CannotChange;
                model.WarningMessage = syncData.WarningMessages[role.Directory.Name];
                return model;
            }
            
            // The group is looked up by the role's stored directory id; a null result is reported
            // as cannot change.
            var group = syncData.Connections[role.Directory.Name].GetGroup(role.UniqueDirectoryId);
            if (group == null)
            {
                model.Status = BulkPropertyEnum.CannotChange;
                model.WarningMessage = string.Format(BeltaTor_Resources.PreviewCannotFind, role.Name, role.Directory.Name);
            }
            else
            {
                // Status is set to NoChange only when both the name and the membership match; a
                // renamed group or differing members leave Status at its default value.
                if (role.Name == group.Name)
                {
                    var directUsers = role.DirectUsers.Where(x => x.Directory != null).ToList();
                    // Ids are lowercased on both sides, so a group member id ABC-1 matches a
                    // stored user id abc-1.
                    var newUserIds = syncData.Connections[role.Directory.Name].GetUsersForGroup(group).Select(x => x.UniqueDirectoryId.ToLowerInvariant()).ToList();
                    var roleUsers = repo.Linq<IUser>().Where(x => x.Directory == role.Directory && newUserIds.Contains(x.Info.UniqueDirectoryId.ToLowerInvariant())).ToList();

                    // Two-way Except is set equality: direct users {A, B} against group users {A,
                    // B} gives NoChange, while an extra group member C leaves
                    // roleUsers.Except(directUsers) non-empty. Local users without a directory
                    // were filtered out above and never count.
                    if (!directUsers.Except(roleUsers).Any() && !roleUsers.Except(directUsers).Any())
                    {
                        model.Status = BulkPropertyEnum.NoChange;
                    }
                }
            }

            return model;
        }

        protected override void CleanupAdditionalData(IIdentityOperationContext context, SyncAdditionalData syncData)
        {
            // Only bound connections are held here, since failed ones were disposed during
            // loading; a disposal error is logged and the remaining connections are still
            // disposed.
            foreach (var connection in syncData.Connections.Values)
            {
                try
                {
                    connection.Dispose();
                }
                catch (Exception ex)
                {
                    Log.Error("Failed to clean up additional data: ", ex);
                }
            }
        }

    }
}
