/*
 * Brings local users in line with the external directories they came from, as a bulk action.
 * Before the loop, one connection is bound for each distinct directory of the selected users and
 * kept under the directory's name; if binding fails, a warning message is recorded under that name
 * instead. Each user is then synced through that shared connection, or previewed by comparing
 * local fields and directory-backed roles with what the directory reports. The bound connections
 * are disposed once the batch ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pleasant.Events.Domain;
using MelveTec;
using Pleasant.Reflection;
using BeltaTor.Enterprise.Events;
using BeltaTor.DirectoryServices;
using BeltaTor.Enterprise.Model;
using BeltaTor.Model;
using Pleasant.Logging;
using BeltaTor.Localization;
using BeltaTor.Context;
namespace BeltaTor.Enterprise.BulkActions
{

    public class SyncUsers : BulkAction<IUser, SyncOptions, SyncAdditionalData, BulkUserPreviewSync, IIdentityOperationContext>, ISyncUsers
    {
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        private IDirectorySync Sync { get; }
        private IDirectoryConnectionFactory ConnectionFactory         {             get;         }

        public SyncUsers(IDirectorySync directorySync, IDirectoryConnectionFactory connectionFactory)
        {
            this.Sync = directorySync;
            this.ConnectionFactory = connectionFactory;
        }

        protected override void FireStartEvent(IIdentityOperationContext context, SyncOptions options, int count)
        {
            DomainEvents.Raise(new BulkUserSyncEventStart(context, count, options));
        }

        protected override void FireCompleteEvent(IIdentityOperationContext context, SyncOptions options, int count)
        {
            DomainEvents.Raise(new BulkUserSyncEventComplete(context, count, options));
        }

        protected override SyncAdditionalData LoadAdditionalData(IIdentityOperationContext context, DataRepository repo, SyncOptions options, IEnumerable<IUser> entities)
        {
            // This throws before any connection is opened, so neither a run nor a preview goes
            // ahead when directory support is off.
            context.Config.ThrowIfDirectorySupportDisabled();

            SyncAdditionalData data = new SyncAdditionalData();

            // Distinct keeps one connection per directory however many users share it. Users
            // without a directory are skipped here and rejected one by one later.
            foreach (IUserDirectory directory in entities.Select(u => u.Directory).Distinct())
            {
                if (directory != null)
                {
                    IDirectoryConnection con = this.ConnectionFactory.CreateDirectoryConnection(directory, context.Config);
                    DirectoryCredentials creds = null;
                    // Null credentials are passed to Bind when the directory allows default
                    // credentials.
                    if (!directory.AllowDefaultCredentials)
                    {
                        creds = new DirectoryCredentials(directory.Username, directory.PlainTextPassword);
                    }

                    try
                    {
                        if (con.Bind(creds))
                        {
                            data.Connections.Add(directory.Name, con);
                        }
                        else
                        {
                            // A connection that fails to bind is disposed at once and never
                            // stored, so cleanup only sees bound connections. The warning stored
                            // under the same name is what the later per-user checks report.
                            con.Dispose();
                            data.WarningMessages.Add(directory.Name,
                                    string.Format(BeltaTor_Resources.UnableToBindTo, directory.Name));
                        }
                    }
                    catch (Exception ex)
                    {
                        con.Dispose();
                        data.WarningMessages.Add(directory.Name, ex.Message);
                    }
                }
            }

            return data;
        }

        protected override BulkExecuteResult Execute(IIdentityOperationContext context, DataRepository repo, IUser user, SyncOptions options, SyncAdditionalData syncData, IEnumerable<IUser> entities)
        {
            // The checks run in a fixed order (no directory, directory not bound, nothing
            // requested), and the directory sync is only called once all three pass.
            if (user.Directory == null)
            {
                return BulkExecuteResult.Failure(user, BeltaTor_Resources.NotDirectoryUser);
            }

            if (!syncData.Connections.ContainsKey(user.Directory.Name))
            {
                // Each non-null directory gets either a connection or a warning while loading, so
                // a missing connection means a warning exists under that name.
                return BulkExecuteResult.Failure(user, syncData.WarningMessages[user.Directory.Name]);
            }

            if (!options.SyncGroups && !options.SyncFields)
            {
                return BulkExecuteResult.Failure(user, BeltaTor_Resources.NoOperationRequested);
            }

            // Exceptions from the sync become a failed result for this user, so one bad user does
            // not stop the rest of the batch.
            try
            {
                Sync.SyncUser(context, syncData.Connections[user.Directory.Name], user, options.SyncFields, options.SyncGroups);
                return BulkExecuteResult.Passed(user);
            }
            catch (Exception ex)
            {
                return BulkExecuteResult.Failure(user, ex.Message);
            }
        }

        protected override BulkUserPreviewSync Preview(IIdentityOperationContext context, DataRepository repo, IUser user, SyncOptions options, SyncAdditionalData syncData, IEnumerable<IUser> entities)
        {
            BulkUserPreviewSync preview = new BulkUserPreviewSync();

            preview.Id = user.Id;
            preview.Name = user.DisplayName;

            // These guards mirror the ones in Execute, but they report CannotChange with a message
            // instead of a failure.
            if (user.Directory == null)
            {
                preview.Status = BulkPropertyEnum.CannotChange;
                preview.WarningMessage = BeltaTor_Resources.PreviewNotDirectoryUser;

                return preview;
            }

            if (!syncData.Connections.ContainsKey(user.Directory.Name))
            {
                preview.Status = BulkPropertyEnum.CannotChange;
                preview.WarningMessage = syncData.WarningMessages[user.Directory.Name];

                return preview;
            }

            if (!options.SyncGroups && !options.SyncFields)
            {
                preview.Status = BulkPropertyEnum.CannotChange;
                preview.WarningMessage = BeltaTor_Resources.NoOperationRequested;

                return preview;
            }

            DirectoryUser dirUser = syncData.Connections[user.Directory.Name].GetUser(user);

            if (dirUser == null)
            {
                preview.Status = BulkPropertyEnum.CannotChange;
                preview.WarningMessage = string.Format(BeltaTor_Resources.PreviewCannotFind, user.DisplayName, user.Directory.Name);
            }
            else
            {
                // Roles are compared as sets. Current roles are the user's direct roles that
                // belong to a directory. New roles are roles of the user's directory whose
                // lowercased directory id matches one of the user's groups. With new {A, B} and
                // current {A}, B is left over, so the preview is not NoChange.
                IEnumerable<IRole> currentRoles = user.DirectRoles.Where(x => x.Directory != null);
                // Ids are lowercased on both sides so the match ignores case.
                List<string> newGroupIds = syncData.Connections[user.Directory.Name].GetGroupsForUser(dirUser).Select(x => x.UniqueDirectoryId.ToLowerInvariant()).ToList();
                List<IRole> newRoles = repo.Linq<IRole>().Where(x => x.Directory == user.Directory && newGroupIds.Contains(x.UniqueDirectoryId.ToLowerInvariant())).ToList();

                bool hasChanges = this.CheckIfAnyChanges(user, dirUser, options.SyncFields);

                // no changes and (no groups or no group changes)
                if (!hasChanges && (!options.SyncGroups || (!newRoles.Except(currentRoles).Any() && !currentRoles.Except(newRoles).Any())))
                {
                    preview.Status = BulkPropertyEnum.NoChange;
                }
            }

            return preview;
        }

        // check if any directory user props are different from current IUser props.
        private bool CheckIfAnyChanges(IUser user, DirectoryUser dirUser, bool syncFields)
        {

            // A differing user name or directory id counts as a change even when field sync is
            // off.
            if (user.UserName != dirUser.UserName || user.Info.UniqueDirectoryId != dirUser.UniqueDirectoryId)
            {
                return true;
            }

            if (syncFields)
            {
                // A null value from the directory is never counted as a change, so blank directory
                // fields don't mark a user as changed.
                if (dirUser.DisplayName != null && user.DisplayName != dirUser.DisplayName)
                {
                    return true;
                }

                if (dirUser.Email != null && user.Email != dirUser.Email)
                {
                    return true;
                }

                if (dirUser.Phone != null && user.Phone != dirUser.Phone)
                {
                    return true;
                }

                if (dirUser.AdditionalFields != null)
                {
                    foreach (KeyValuePair<string, string> item in dirUser.AdditionalFields)
                    {
                        // Each extra directory field is compared with the local property of the
                        // same name, read as a string.
                        if (item.Value != null && user.GetPropertyValue<string>(item.Key) != item.Value)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        protected override void CleanupAdditionalData(IIdentityOperationContext context, SyncAdditionalData syncData)
        {
            // Each connection is disposed on its own, and a failed dispose is logged so the
            // remaining connections are still released.
            foreach (IDirectoryConnection con in syncData.Connections.Values)
            {
                try
                {
                    con.Dispose();
                }
                catch (Exception ex)
                {
                    Log.Error("Failed to clean up additional data: ", ex);
                }
            }
        }
    }
}
