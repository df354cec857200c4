using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Principal;
using Pleasant.Authorization;
using Pleasant.Data;
using Pleasant.Data.Utility;
using MelveTec;
using Pleasant.Events.Domain;
using Pleasant.Exceptions;
using Pleasant.Extensions;
using BeltaTor.Context;
using BeltaTor.DirectoryServices;
using BeltaTor.Events.Directory;
using BeltaTor.Localization;
using BeltaTor.Messages;
using BeltaTor.Model;
using Pleasant.Logging;

namespace BeltaTor
{
    /// <summary>
    /// Provides routines for managing combined-directory configuration data and manipulation of source data to and from directory sources.
    /// </summary>
    public class DirectoryManager<TDirectory, TUser, TRole, TContext> : IDirectoryManager 
        where TDirectory : class, IUserDirectory
        where TUser : class, IUser
        where TRole : class, IRole
        where TContext : class, IIdentityOperationContext 
    {
        // Static =======================================================

        /// <summary>
        /// Gets the logger instance for the <see cref="DirectoryManager&lt;TDirectory, TUser, TRole, TContext&gt;"/> class.
        /// </summary>
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        // Fields =======================================================

        /// <summary>
        /// Gets the <see cref="IDirectoryConnectionFactory"/> that will be used for managing access to source directories.
        /// </summary>
        protected IDirectoryConnectionFactory ConnectionFactory { get; }

        /// <summary>
        /// Gets the <see cref="IUserLimitProvider"/> that will be used to enforce user/directory import limits.
        /// </summary>
        protected IUserLimitProvider UserLimitProvider { get; }

        /// <summary>
        /// Gets the <see cref="IDirectorySync"/> that will be queried for fresh source directory data.
        /// </summary>
        protected IDirectorySync Sync { get; }

        /// <summary>
        /// Gets messages used for exceptions and user feedback.
        /// </summary>
        protected Messages.DirectoryManager Messages { get; }

        // Constructors =================================================

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectoryManager&lt;TDirectory, TUser, TRole, TContext&gt;"/> class using the specified directory connection factory.
        /// </summary>
        public DirectoryManager(IDirectoryConnectionFactory connectionFactory, IDirectorySync directorySync,
            IUserLimitProvider userLimitProvider, Messages.DirectoryManager messages)
        {
            ConnectionFactory = connectionFactory ?? throw new ArgumentNullException(nameof(connectionFactory));
            Sync = directorySync ?? throw new ArgumentNullException(nameof(directorySync));
            UserLimitProvider = userLimitProvider ?? throw new ArgumentNullException(nameof(userLimitProvider));
            Messages = messages ?? throw new ArgumentNullException(nameof(messages));
        }

        // Methods ======================================================

        // Configuration ------------------------

        // Get and Find methods omitted since we're using the IRepository directly.

        /// <summary>
        /// Saves the specified <paramref name="directory"/>.
        /// </summary>
        public void Save(IIdentityOperationContext context, IUserDirectory directory)
        {
            // Validate params, check permissions.
            var authContext = context.Convert<TContext>();
            // Convert is checked for null here, but context is not: a null context throws a
            // NullReferenceException from context.Config on the next line.
            var targetDirectory = directory.Convert<TDirectory>() ?? throw new ArgumentNullException("directory");
            context.Config.ThrowIfDirectorySupportDisabled();
            ValidatePermissions(authContext);

            // Validate directory
            ValidateDirectory(authContext, targetDirectory);

            // Invoke, pass return value
            ExecuteSave(authContext, targetDirectory);

            // Publish event
            DomainEvents.Raise(new SaveDirectoryEvent(context, directory));
        }

        /// <summary>
        /// Data-layer logic for the <see cref="Save"/> method.
        /// </summary>
        protected virtual void ExecuteSave(TContext context, TDirectory directory)
        {
            // The scope takes its repository from TDirectory. Any save error is logged in full,
            // and the caller receives only a general message.
            using (var repoScope = new DataScope(RepoSource.Inherit<TDirectory>()))
            {
                try
                {
                    repoScope.Repository.Save(directory);
                }
                catch (Exception e)
                {
                    Log.Error("Error saving directory.", e);
                    throw new IdentityOperationException(BeltaTor_Resources.DirectorySaveFailedSeeLog);
                }
            }
        }

        /// <summary>
        /// Deletes the specified <paramref name="directory"/>.
        /// </summary>
        public void Delete(IIdentityOperationContext context, IUserDirectory directory)
        {
            // Validate params, check permissions.
            var authContext = context.Convert<TContext>();
            var targetDirectory = directory.Convert<TDirectory>() ?? throw new ArgumentNullException("directory");

            // Check if this is a persisted directory with an ID assigned.
            if (directory.Id == Guid.Empty)
                throw new IdentityOperationException(BeltaTor_Resources.TransientDirectoryDeleteFailed);

            ValidatePermissions(authContext);

            // Validate directory
            ValidateDelete(authContext, targetDirectory);

            // Invoke, pass return value
            ExecuteDelete(authContext, targetDirectory);

            // Publish event
            DomainEvents.Raise(new DeleteDirectoryEvent(context, directory));
        }

        /// <summary>
        /// Data-layer logic for the <see cref="Delete"/> method.
        /// </summary>
        protected virtual void ExecuteDelete(TContext context, TDirectory directory)
        {
            using (var repoScope = new DataScope(RepoSource.Inherit<TDirectory>()))
            {
                try
                {
                    repoScope.Repository.Delete(directory);
                }
                catch (Exception e)
                {
                    Log.Error("Error deleting directory.", e);
                    throw new IdentityOperationException(BeltaTor_Resources.DirectoryDeleteFailedSeeLog);
                }
            }
        }

        /// <summary>
        /// Validates the current acting user for general permission to administer directories.
        /// </summary>
        protected virtual void ValidatePermissions(TContext context)
        {
            if (context.ActingUser == null || !context.ActingUser.HasPermission(new AdministerUserDirectoryPermission()))
            {
                throw new IdentityAuthorizationException(new AdministerUserDirectoryPermission(),
                    BeltaTor_Resources.PermissionDeniedUserDirectory, context.ActingUser);
            }
        }

        /// <summary>
        /// Validates the undelying type of the specified <paramref name="directory"/>, returning a list of errors.
        /// </summary>
        protected virtual IEnumerable<IdentityValidationMessage> ValidateDirectoryConnectionType(
            TContext context, TDirectory directory)
        {
            if (string.IsNullOrWhiteSpace(directory.ConnectionType))
            {
                return new IdentityValidationMessage(
                    nameof(IUserDirectory.ConnectionType), Messages.DirectoryConnectionTypeRequired)
                    .ToEnumerable();
            }

            return Enumerable.Empty<IdentityValidationMessage>();
        }

        /// <summary>
        /// Validates the specified <paramref name="directory"/>, throwing a detailed exception on failure.
        /// </summary>
        protected virtual void ValidateDirectory(TContext context, TDirectory directory)
        {
            // Validate basic directory details first, then connection-specific details.
            var directoryMessages = ValidateDirectoryConnectionType(context, directory).ToList();
            // The connection type is checked first, because the validator is chosen from the
            // directory and needs it.
            if (directoryMessages.Any())
                throw new IdentityValidationException(directoryMessages);

            var messages = ConnectionFactory.GetDirectoryValidator(directory)
                .Validate<TDirectory, TUser>(directory, Messages).ToList();
            if (messages.Any())
                throw new IdentityValidationException(messages);
        }

        /// <summary>
        /// Validates the specified <paramref name="directory"/> is safe for deletion iff all referencing content will also deleted.
        /// </summary>
        protected virtual void ValidateDelete(TContext context, TDirectory directory)
        {
            using (var repoScope = new DataScope(RepoSource.Inherit<TDirectory>()))
            {
                // Deletion is refused while any user or role still points at this directory. Those
                // users and roles must be removed first.
                if (repoScope.Repository.Linq<TUser>().Any(x => x.Directory == directory))
                    throw new IdentityOperationException("Attempted to delete directory referenced by user(s).");

                if (repoScope.Repository.Linq<TRole>().Any(x => x.Directory == directory))
                    throw new IdentityOperationException("Attempted to delete directory referenced by role(s).");
            }
        }

        /// <summary>
        /// Validates the specified <paramref name="user"/> and returns any errors encountered.
        /// </summary>
        protected virtual Exception ValidateImportUser(TContext context, IUserDirectory sourceDirectory,
            DirectoryUser user, IEnumerable<TUser> importedUsers)
        {
            if (user == null)
                return new IdentityOperationException(BeltaTor_Resources.UserNotFound);

            var messages = new List<IdentityValidationMessage>();
            using (var repoScope = new DataScope(RepoSource.Inherit<TUser>()))
            {
                if (string.IsNullOrWhiteSpace(user.UserName))
                {
                    messages.Add(new IdentityValidationMessage(
                        "Username", Messages.UserNameRequired));
                }
                else
                {
                    // Check for a duplicate username or unique id (duplicate email addresses are allowed).
                    var userName = user.UserName.ToLowerInvariant();
                    // A username counts as a duplicate only within the same directory. The same
                    // name may exist under another directory. The check ignores case both in the
                    // repository and in this batch.
                    if ((repoScope.Repository.Linq<TUser>().Any(u => u.UserName.ToLowerInvariant() == userName &&
                        u.Directory == sourceDirectory)) || importedUsers.Any(x => 
                        string.Equals(x.UserName, user.UserName, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        messages.Add(new IdentityValidationMessage(
                            "Username", Messages.UserNameDuplicate));
                    }
                    else if (repoScope.Repository.Linq<TUser>().Any(u => 
                        u.Info.UniqueDirectoryId.ToLowerInvariant() == user.UniqueDirectoryId.ToLowerInvariant() &&
                        u.Directory == sourceDirectory))
                    {
                        messages.Add(new IdentityValidationMessage(
                            "Status.UniqueDirectoryId", Messages.UniqueDirectoryIdDuplicate));
                    }
                }
            }

            // Email validation
            if (!string.IsNullOrEmpty(user.Email) && importedUsers.Any(x =>
                string.Equals(x.Email, user.Email, StringComparison.InvariantCultureIgnoreCase)))
            {
                return new IdentityValidationException(
                    nameof(IUser.Email),
                    BeltaTor_Resources.UserAlreadyExists);
            }

            // Invoke connection-specific validation after.
            messages.AddRange(Sync.ValidateDirectoryUser(context, user));

            if (messages.Any())
                return new IdentityValidationException(messages);

            return null;
        }

        /// <summary>
        /// Validates the specified <paramref name="group"/> and returns any errors encountered.
        /// </summary>
        protected Exception ValidateImportGroup(TContext context, TDirectory sourceDirectory,
            DirectoryGroup group, IEnumerable<TRole> importedGroups)
        {
            if (group == null || group.Name == null)
                return new IdentityOperationException("Group not found.");

            // Check for a duplicate group name.
            if (importedGroups.Any(x => string.Equals(x.Name, group.Name, StringComparison.InvariantCultureIgnoreCase)))
            {
                return new IdentityValidationException(nameof(IRole.Name), Messages.GroupNameDuplicate);
            }
            using (var repoScope = new DataScope(RepoSource.Inherit<TRole>()))
            {
                // This name match is exact and case-sensitive, unlike the in-batch check above,
                // which ignores case.
                if (repoScope.Repository.Linq<TRole>().Any(r => r.Name == group.Name && r.Directory == sourceDirectory))
                {
                    return new IdentityValidationException(nameof(IRole.Name), Messages.GroupNameDuplicate);
                }
            }
            
            return null;
        }

        /// <summary>
        /// Verifies the password for the specified user using their directory.
        /// </summary>
        /// <returns>True if the user was authenticated, otherwise false.</returns>
        public bool VerifyDirectoryPassword(IIdentityOperationContext context, IUser user, string password, out bool changed)
        {
            var authContext = context.Convert<TContext>();
            var targetUser = user.Convert<TUser>() ?? throw new ArgumentNullException("user");
            changed = false;

            if (user.Directory == null)
            {
                Log.DebugFormat("Attempt to verify non-directory user {0}", user.UserName);
                return false;
            }

            if (!CanAccessDirectory(authContext, targetUser)) return false;

            // Attempt to bind with user credentials.
            bool success = false;
            // The bind is opened with the user's own credentials, so this connection is only used
            // for the password check. Sync runs later on a second connection with the default
            // bind.
            using (var connection = ConnectionFactory.CreateDirectoryConnection(user.Directory, context.Config))
            {
                // Disallow null username and password succeeding.
                try
                {
                    // A binding name that is empty or whitespace always returns false before any
                    // bind. Without that, an empty name with a password could be taken as a
                    // successful bind.
                    success = ExecuteVerifyPassword(context.Convert<TContext>(), connection, targetUser, password);
                }
                catch (IdentityOperationException e)
                {
                    // Only IdentityOperationException is caught and logged here. Any other
                    // exception leaves the method before the auto-sync step runs.
                    Log.Warn($"Directory User Verification Error: {user.DirectoryQualifiedName()}", e);
                }
            }

            // Attempt to perform an auto-sync on a valid login.
            try
            {
                // Auto-sync runs only after a successful password check. Whether fields and groups
                // are synced follows the directory's Automatic settings. A sync failure is logged
                // and never turns a good login into a failed one.
                if (success)
                {
                    using (var authConnection = ConnectionFactory.CreateDirectoryConnection(user.Directory, context.Config))
                    {
                        if (authConnection.Bind())
                        {
                            // The value of changed comes only from this sync. It stays false when
                            // the password was wrong or the default bind failed.
                            changed = Sync.SyncUser(
                                authContext,
                                authConnection, targetUser,
                                targetUser.Directory.SyncFields == DirectorySyncStatus.Automatic,
                                targetUser.Directory.SyncGroups == DirectorySyncStatus.Automatic);
                        }
                    }
                }
            }
            catch (IdentityValidationException e)
            {
                Log.Warn($"Directory User Auto-Sync Error: {user.DirectoryQualifiedName()}", e);
            }
            catch (IdentityOperationException e)
            {
                Log.Warn($"Directory User Auto-Sync Error: {user.DirectoryQualifiedName()}", e);
            }

            return success;
        }

        /// <summary>
        /// Gets a value indicating whether access to the directory is allowed for the specified context and user.
        /// </summary>
        protected virtual bool CanAccessDirectory(TContext context, TUser user)
        {
            // Either directory support is fully enabled, or the user has the AdministerUsers
            // permission. That permission lets an administrator keep logging in while support is
            // cut back.
            return context.Config.DirectorySupportStatus == DirectorySupportStatus.Enabled ||
                   user.HasPermission(new AdministerUsersPermission());
        }

        /// <summary>
        /// Data-layer logic for the <see cref="VerifyDirectoryPassword"/> method.
        /// </summary>
        protected virtual bool ExecuteVerifyPassword(TContext context, IDirectoryConnection connection, TUser user, string password)
        {
            // DirectoryName-qualified login name.
            var credentials = new DirectoryCredentials(connection.GetBindingNameFor(user), password);
            if (string.IsNullOrWhiteSpace(credentials.UserName))
            {
                Log.WarnFormat("User {0} does not have directory credentials", user.UserName);
                return false;
            }
            return connection.Bind(credentials);
        }

        // Import methods ------------------

        /// <summary>
        /// List users from the specified <paramref name="directory"/>.
        /// </summary>
        public IEnumerable<DirectoryUser> ListUsers(IIdentityOperationContext context, IUserDirectory directory,
            DirectoryCredentials credentials, DirectoryQuery query)
        {
            // Validate params, check permissions.
            var authContext = context.Convert<TContext>();
            var targetDirectory = directory.Convert<TDirectory>() ?? throw new ArgumentNullException("directory");
            context.Config.ThrowIfDirectorySupportDisabled();
            ValidatePermissions(authContext);
            ValidateDirectory(authContext, targetDirectory);

            // Invoke, pass return value
            using (var connection = ConnectionFactory.CreateDirectoryConnection(targetDirectory, context.Config))
            {
                if (connection.Bind(credentials))
                    return ExecuteListUsers(authContext, connection, targetDirectory, query);

                throw new IdentityOperationException(string.Format(BeltaTor_Resources.UnableToBindTo, directory.Name));
            }
        }

        /// <summary>
        /// Data-layer logic for the <see cref="ListUsers"/> method.
        /// </summary>
        protected virtual IEnumerable<DirectoryUser> ExecuteListUsers(TContext context,
            IDirectoryConnection connection, TDirectory directory, DirectoryQuery query)
        {
            // Use a default search if the query was not specified.
            query = query ?? ConnectionFactory.CreateDefaultUserQuery(directory);
            return connection.SearchUsers(query);
        }

        /// <summary>
        /// Lists groups from the specified <paramref name="directory"/>.
        /// </summary>
        public IEnumerable<DirectoryGroup> ListGroups(IIdentityOperationContext context, IUserDirectory directory,
            DirectoryCredentials credentials, DirectoryQuery query)
        {
            // Validate params, check permissions.
            var authContext = context.Convert<TContext>();
            var targetDirectory = directory.Convert<TDirectory>() ?? throw new ArgumentNullException("directory");
            context.Config.ThrowIfDirectorySupportDisabled();
            ValidatePermissions(authContext);
            ValidateDirectory(authContext, targetDirectory);

            // Invoke, pass return value
            using (var connection = ConnectionFactory.CreateDirectoryConnection(targetDirectory, context.Config))
            {
                if (connection.Bind(credentials))
                    return ExecuteListGroups(authContext, connection, targetDirectory, query);

                throw new IdentityOperationException(string.Format(BeltaTor_Resources.UnableToBindTo, directory.Name));
            }
        }

        /// <summary>
        /// Data-layer logic for the <see cref="ListGroups"/> method.
        /// </summary>
        protected virtual IEnumerable<DirectoryGroup> ExecuteListGroups(TContext context,
            IDirectoryConnection connection, TDirectory tDirectory, DirectoryQuery query)
        {
            // Use a default search if the query was not specified.
            query = query ?? ConnectionFactory.CreateDefaultGroupQuery(tDirectory);
            return connection.SearchGroups(query);
        }

        /// <summary>
        /// Imports from <paramref name="directory"/> the users whose unique-ids are contained in <paramref name="uniqueDirectoryIds"/>
        /// as local user instances.
        /// </summary>
        public IEnumerable<DirectoryImportUserResult> ImportUsers(IIdentityOperationContext context,
            IUserDirectory directory, DirectoryCredentials credentials, IEnumerable<string> uniqueDirectoryIds)
        {
            // Validate params, check permissions.
            var authContext = context.Convert<TContext>();
            var targetDirectory = directory.Convert<TDirectory>() ?? throw new ArgumentNullException("directory");
            if (directory.Id == Guid.Empty)
                throw new IdentityOperationException(BeltaTor_Resources.ImportUsersFailedDirectoryNotCreated);
            if (uniqueDirectoryIds == null)
                throw new ArgumentNullException(nameof(uniqueDirectoryIds));
            uniqueDirectoryIds = uniqueDirectoryIds.ToList();

            // Validate inputs.
            if (uniqueDirectoryIds.Any(string.IsNullOrWhiteSpace))
                throw new ArgumentException(BeltaTor_Resources.ImportListHasNull, nameof(uniqueDirectoryIds));
            context.Config.ThrowIfDirectorySupportCrippled();
            ValidatePermissions(authContext);

            // Check user limits.
            var remainingSlots = UserLimitProvider.RemainingSlots(context);
            if (remainingSlots != null)
            {
                // The limit is checked against the whole requested list, including duplicates and
                // ids that may fail later. For example, 5 ids with 4 free slots is refused
                // outright, even if one id is a duplicate.
                if (uniqueDirectoryIds.Count() > remainingSlots)
                    throw new IdentityOperationException(string.Format(
                        BeltaTor_Resources.ImportFailedTooFewSlots, uniqueDirectoryIds.Count(), remainingSlots));
            }

            // Invoke, pass return value
            using (var connection = ConnectionFactory.CreateDirectoryConnection(targetDirectory, context.Config))
            {
                var results = Enumerable.Empty<DirectoryImportUserResult>();
                // If the bind fails, the result is an empty list and no exception is thrown. This
                // differs from ListUsers, which throws when it cannot bind.
                if (connection.Bind(credentials))
                    results = ExecuteImportUsers(authContext, connection, targetDirectory, uniqueDirectoryIds);

                // One ImportUserEvent is raised per result, including failures. The events are
                // raised only after the whole batch has been processed.
                results.ForEach(x => DomainEvents.Raise(new ImportUserEvent(context, directory, x)));
                return results;
            }
        }

        /// <summary>
        /// Data-layer logic for the <see cref="ImportUsers"/> method.
        /// </summary>
        protected virtual IEnumerable<DirectoryImportUserResult> ExecuteImportUsers(TContext context,
            IDirectoryConnection connection, TDirectory directory, IEnumerable<string> uniqueDirectoryIds)
        {
            var results = new List<DirectoryImportUserResult>();
            Log.TraceFormat("Beginning import of {0} directory users from {1}", uniqueDirectoryIds.Count(), directory.Name);
            var stopwatch = new Stopwatch();
            foreach (var uniqueDirectoryId in uniqueDirectoryIds)
            {
                TUser user = null;
                Exception ex;
                // Duplicate ids in the input list fail at every repeat after the first. Only ids
                // already in results are checked, so the first one is still imported normally. For
                // example, [a, b, a] gives success, success and a duplicate failure.
                if (results.Any(x => x.UniqueDirectoryId == uniqueDirectoryId))
                {
                    ex = new IdentityOperationException(BeltaTor_Resources.ImportFailedDistinguishedDuplicate);
                }
                else
                {
                    try
                    {
                        var dirUser = connection.GetUser(uniqueDirectoryId);
                        // The stopwatch starts after GetUser, so it measures only validation and
                        // creation, not the directory lookup. Its total builds up over every id.
                        stopwatch.Start();
                        // Only users created earlier in this batch are passed in. This catches
                        // username and email clashes that are not yet visible to the repository.
                        ex = ValidateImportUser(context, directory, dirUser,
                            results.Where(x => x.Succeeded).Select(x => x.Result<TUser>()));
                        if (ex == null) user = ExecuteCreateDirectoryUser(context, connection, dirUser, directory);
                    }
                    catch (Exception e)
                    {
                        // A failure for one id is caught and recorded. It never stops the import
                        // of the ids that follow.
                        ex = e;
                    }
                    finally
                    {
                        stopwatch.Stop();
                    }
                }

                // Results
                if (ex == null)
                {
                    results.Add(DirectoryImportUserResult.Success(user));
                }
                else
                {
                    Log.Debug("Failed to import user " + uniqueDirectoryId, ex);
                    results.Add(DirectoryImportUserResult.Failure(uniqueDirectoryId, ex));
                }
            }
            Log.TraceFormat("Total import time spent on creating and validating users: {0}ms", stopwatch.ElapsedMilliseconds);

            return results;
        }

        /// <summary>
        /// Imports from <paramref name="directory"/> the groups whose unique-ids are contained in <paramref name="uniqueDirectoryIds"/>
        /// as local user instances.
        /// </summary>
        public IEnumerable<DirectoryImportGroupResult> ImportGroups(IIdentityOperationContext context,
            IUserDirectory directory, DirectoryCredentials credentials, IEnumerable<string> uniqueDirectoryIds)
        {
            // Validate params, check permissions.
            var authContext = context.Convert<TContext>();
            var targetDirectory = directory.Convert<TDirectory>() ?? throw new ArgumentNullException("directory");
            if (directory.Id == Guid.Empty)
                throw new IdentityOperationException(BeltaTor_Resources.ImportGroupsFailedDirectoryNotCreated);
            if (uniqueDirectoryIds == null)
                throw new ArgumentNullException(nameof(uniqueDirectoryIds));
            uniqueDirectoryIds = uniqueDirectoryIds.ToList();

            // Validate inputs.
            if (uniqueDirectoryIds.Any(string.IsNullOrWhiteSpace))
                throw new ArgumentException(BeltaTor_Resources.ImportListHasNull, nameof(uniqueDirectoryIds));
            context.Config.ThrowIfDirectorySupportCrippled();
            ValidatePermissions(authContext);

            // Invoke, pass return value
            using (var connection = ConnectionFactory.CreateDirectoryConnection(targetDirectory, context.Config))
            {
                var results = Enumerable.Empty<DirectoryImportGroupResult>();
                // A failed bind gives an empty result with no error, the same as in ImportUsers.
                // ImportGroups also never checks the user limit.
                if (connection.Bind(credentials))
                    results = ExecuteImportGroups(authContext, connection, targetDirectory, uniqueDirectoryIds);

                results.ForEach(x => DomainEvents.Raise(new ImportGroupEvent(context, directory, x)));
                return results;
            }
        }

        /// <summary>
        /// Data-layer logic for the <see cref="ImportGroups"/> method.
        /// </summary>
        protected virtual IEnumerable<DirectoryImportGroupResult> ExecuteImportGroups(TContext context,
            IDirectoryConnection connection, TDirectory directory, IEnumerable<string> uniqueDirectoryIds)
        {
            var results = new List<DirectoryImportGroupResult>();
            Log.TraceFormat("Beginning import of {0} directory groups from {1}", uniqueDirectoryIds.Count(), directory.Name);
            var stopwatch = new Stopwatch();
            foreach (var uniqueDirectoryId in uniqueDirectoryIds)
            {
                TRole role = null;
                Exception ex;
                try
                {
                    var dirGroup = connection.GetGroup(uniqueDirectoryId);
                    stopwatch.Start();
                    ex = ValidateImportGroup(context, directory, dirGroup,
                        results.Where(x => x.Succeeded).Select(x => x.Result<TRole>()));
                    // Only groups imported earlier in this batch are passed in, so a repeated name
                    // within one request is caught before it reaches the repository.
                    if (ex == null) role = ExecuteCreateDirectoryRole(context, connection, dirGroup, directory);
                }
                catch (Exception e)
                {
                    ex = e;
                }
                finally
                {
                    stopwatch.Stop();
                }

                // Results
                if (ex == null && role != null)
                {
                    results.Add(DirectoryImportGroupResult.Success(role));
                }
                else
                {
                    Log.Debug("Failed to import group " + uniqueDirectoryId, ex);
                    results.Add(DirectoryImportGroupResult.Failure(uniqueDirectoryId, ex));
                }
            }
            Log.TraceFormat("Total import time spent on creating and validating roles: {0}ms", stopwatch.ElapsedMilliseconds);

            return results;
        }

        /// <summary>
        /// Checks the specified directory source for a user with the unique <paramref name="userName"/>,
        /// and attempts to authenticate the user with the provided <paramref name="password"/>. If success,
        /// creates and copies attributes from the directory user to a new user instance, returning
        /// <see cref="DirectoryImportUserResult.Success"/>. -or- If no directory user could be found or
        /// authentication fails, <c>null</c> is returned. If errors were caught, returns <see cref="DirectoryImportUserResult.Failure"/>.
        /// </summary>
        private DirectoryImportUserResult TryImportUser(TContext context, TDirectory sourceDirectory,
            DirectoryUser foundUser, string password)
        {
            // Authenticate against the selected directory
            using (var connection = ConnectionFactory.CreateDirectoryConnection(sourceDirectory, context.Config))
            {
                var credentials = new DirectoryCredentials(
                    connection.GetBindingNameFor(sourceDirectory, foundUser), password);

                var success = false;
                try
                {
                    // The bind uses the login password, so the import only goes ahead when the
                    // user proves their credentials. An empty binding name counts as a failure,
                    // never as a bind attempt.
                    success = !string.IsNullOrWhiteSpace(credentials.UserName) && connection.Bind(credentials);
                }
                catch (IdentityOperationException e)
                {
                    Log.Warn($"Bind Error on Auto-Import: {credentials.UserName} [{sourceDirectory.Name}]", e);
                }
                // A null result means authentication failed. A Failure result means the user was
                // authenticated but was refused by validation.
                if (!success) return null;

                // Check user limits.
                var remainingSlots = UserLimitProvider.RemainingSlots(context);
                if (remainingSlots != null)
                {
                    // The slot check comes after authentication, so a wrong password never reports
                    // that no slots are left. No slots throws; it does not return a Failure
                    // result.
                    if (remainingSlots < 1)
                        throw new IdentityOperationException(BeltaTor_Resources.ImportFailedNoSlots);
                }

                // Validate against inbuilt rules; need to always do this before auto-importing a user.
                var invalid = ValidateImportUser(context, sourceDirectory, foundUser, Enumerable.Empty<TUser>());
                if (invalid != null) return DirectoryImportUserResult.Failure(credentials.UserName, invalid);
            }

            // Reconnect and retrieve user.
            using (var connection = ConnectionFactory.CreateDirectoryConnection(sourceDirectory, context.Config))
            {
                // The second connection binds with the default credentials, not the user's, so the
                // new user is created and its roles synced with that bind.
                connection.Bind();
                var result = DirectoryImportUserResult.Success(
                    ExecuteCreateDirectoryUser(context, connection, foundUser, sourceDirectory));

                DomainEvents.Raise(new ImportUserEvent(context, sourceDirectory, result));
                return result;
            }
        }

        /// <summary>
        /// Automatically attempts an import of one or more of the available directories on the #
        /// <paramref name="userName"/> and <paramref name="password"/>, returning any success/failure.
        /// If user creation succeeded, logs in the user instance with the specified username and password.
        /// </summary>
        /// <exception cref="IdentityValidationException">A user import was attempted but failed. Access the inner exception for details.</exception>
        public DirectoryImportUserResult ImportUser(IIdentityOperationContext context, string userName, string password)
        {
            // Validate args, check info.
            var authContext = context.Convert<TContext>();
            if (string.IsNullOrWhiteSpace(userName)) throw new ArgumentNullException(nameof(userName));
            if (string.IsNullOrWhiteSpace(password)) throw new ArgumentNullException(nameof(password));
            context.Config.ThrowIfDirectorySupportCrippled();
            if (context.Config.ManualConfirmationRequired)
                throw new IdentityOperationException(BeltaTor_Resources.AutoCreateUserDisabled);

            // List candidate directories that support automatic import.
            DirectoryUser foundUser = null;
            TDirectory foundSource = null;
            var exceptions = new List<Exception>();

            // userName is passed by ref and may lose its "@alias" suffix here. The later search
            // and TryImportUser must use the stripped name.
            foreach (var candidate in GetImportDirectories(authContext, ref userName))
            {
                using (var connection = ConnectionFactory.CreateDirectoryConnection(candidate, context.Config))
                {
                    try
                    {
                        // A failed bind or search on one directory is collected, and the next
                        // directory is tried. The first directory that returns exactly one match
                        // wins.
                        connection.Bind(); // We do not use a specified binding user; it is for querying the directory.
                        foundUser = GetImportUser(authContext, connection, userName, candidate);
                        if (foundUser != null)
                        {
                            foundSource = candidate;
                            break;
                        }
                    }
                    catch (Exception e)
                    {
                        exceptions.Add(e);
                    }
                }
            }

            // Only continue if we found a candidate user on one of the directories, or if there were no bind errors.
            if (foundUser == null && exceptions.Any()) throw new AggregateException(exceptions);

            // Validate and login if appropriate, reconnect if necessary
            DirectoryImportUserResult ret = null;
            if (foundUser != null)
            {
                try
                {
                    // Any exception from the import, including the no-slots case, is thrown
                    // together with the errors from earlier directories.
                    ret = TryImportUser(authContext, foundSource, foundUser, password);
                }
                catch (Exception e)
                {
                    exceptions.Add(e);
                    throw new AggregateException(exceptions);
                }
            }

            // Errors from directories tried before the match are only logged, and do not stop a
            // successful import.
            if (exceptions.Count > 0) Log.Warn(new AggregateException(exceptions));
            return ret;
        }

        /// <summary>
        /// Provides core synchronization for <see cref="SyncUser(IIdentityOperationContext,BeltaTor.Model.IUser,BeltaTor.DirectoryServices.DirectoryCredentials,bool,bool)"/>.
        /// </summary>
        public void SyncUser(IIdentityOperationContext context, IUser user,
            DirectoryCredentials credentials, bool syncFields, bool syncRoles)
        {
            // Validate params, check permissions.
            var authContext = context.Convert<TContext>();
            var targetUser = user.Convert<TUser>() ?? throw new ArgumentNullException("user");
            // user.Directory is not checked for null before Convert is called on it, so a user
            // with no directory depends on what Convert does with a null receiver.
            var targetDirectory = user.Directory.Convert<TDirectory>() ?? throw new ArgumentException(BeltaTor_Resources.NotDirectoryUser, nameof(user));
            if (user.Id == Guid.Empty)
                throw new IdentityOperationException(BeltaTor_Resources.SyncFailedUserNotCreated);
            // At least one of the two flags must be set. The non-short-circuit | here behaves the
            // same as || would.
            if (!(syncFields | syncRoles))
                throw new IdentityOperationException(BeltaTor_Resources.NoOperationRequested);
            context.Config.ThrowIfDirectorySupportCrippled();
            ValidatePermissions(authContext);

            // Invoke, pass return value
            using (var connection = ConnectionFactory.CreateDirectoryConnection(targetDirectory, context.Config))
            {
                if (connection.Bind(credentials))
                {
                    if (Sync.SyncUser(authContext, connection, targetUser, syncFields, syncRoles))
                        DomainEvents.Raise(new SyncUserEvent(authContext, targetDirectory, targetUser));
                    return;
                }

                throw new IdentityOperationException(
                    string.Format(BeltaTor_Resources.UnableToBindTo, targetDirectory.Name));
            }
        }

        /// <summary>
        /// Provides core synchronization for <see cref="SyncUsers(IIdentityOperationContext,BeltaTor.Model.IUserDirectory,BeltaTor.DirectoryServices.DirectoryCredentials,bool,bool)"/>.
        /// </summary>
        public IEnumerable<DirectoryImportUserResult> SyncUsers(IIdentityOperationContext context, IUserDirectory directory,
            DirectoryCredentials credentials, bool syncFields, bool syncRoles)
        {
            // Validate params, check permissions.
            var authContext = context.Convert<TContext>();
            var targetDirectory = directory.Convert<TDirectory>() ?? throw new ArgumentNullException("directory");
            if (directory.Id == Guid.Empty)
                throw new IdentityOperationException(BeltaTor_Resources.SyncFailedDirectoryNotCreated);
            if (!(syncFields | syncRoles))
                throw new IdentityOperationException(BeltaTor_Resources.NoOperationRequested);
            context.Config.ThrowIfDirectorySupportCrippled();
            ValidatePermissions(authContext);

            // Invoke, pass return value
            using (var connection = ConnectionFactory.CreateDirectoryConnection(targetDirectory, context.Config))
            {
                if (connection.Bind(credentials))
                {
                    // Disconnected and disabled users are skipped. Users whose sync changes
                    // nothing are left out of the results, so the result count is not the number
                    // of users.
                    var userList = directory.Users.Where(user => !user.IsDisconnected() && !user.Info.Disabled).ToList();
                    Log.DebugFormat("Beginning user sync for directory {0}: {1} users", directory.Name, userList.Count);
                    var results = new List<DirectoryImportUserResult>();
                    foreach (var user in userList)
                    {
                        try
                        {
                            if (Sync.SyncUser(authContext, connection, user.Convert<TUser>(), syncFields, syncRoles))
                            {
                                results.Add(DirectoryImportUserResult.Success(user));
                                DomainEvents.Raise(new SyncUserEvent(authContext, directory, user));
                            }
                        }
                        catch (Exception e)
                        {
                            // The exception is passed as the first format argument, so {0} shows
                            // the exception, and the qualified name is never used.
                            Log.DebugFormat("User sync failure: {0}", e, user.DirectoryQualifiedName());
                            results.Add(DirectoryImportUserResult.Failure(user, e));
                        }
                    }
                    Log.DebugFormat("Completed user sync for directory {0}: {1} users updated, {2} errors",
                        directory.Name, results.Count(x => x.Succeeded), results.Count(x => !x.Succeeded));
                    return results;
                }

                throw new IdentityOperationException(string.Format(BeltaTor_Resources.UnableToBindTo, directory.Name));
            }
        }

        /// <summary>
        /// Provides core synchronization for <see cref="SyncRole(IIdentityOperationContext,BeltaTor.Model.IRole,BeltaTor.DirectoryServices.DirectoryCredentials)"/>.
        /// </summary>
        public void SyncRole(IIdentityOperationContext context, IRole role, DirectoryCredentials credentials)
        {
            // Validate params, check permissions.
            var authContext = context.Convert<TContext>();
            var targetRole = role.Convert<TRole>() ?? throw new ArgumentNullException("role");
            var targetDirectory = role.Directory.Convert<TDirectory>() ?? throw new ArgumentException(BeltaTor_Resources.NotDirectoryRole, nameof(role));
            if (role.Id == Guid.Empty)
                throw new IdentityOperationException(BeltaTor_Resources.SyncFailedRoleNotCreated);
            context.Config.ThrowIfDirectorySupportCrippled();
            ValidatePermissions(authContext);

            // Invoke, pass return value
            using (var connection = ConnectionFactory.CreateDirectoryConnection(targetDirectory, context.Config))
            {
                if (connection.Bind(credentials))
                {
                    if (Sync.SyncRole(authContext, connection, targetRole))
                        DomainEvents.Raise(new SyncRoleEvent(authContext, targetDirectory, targetRole));
                    return;
                }

                throw new IdentityOperationException(
                    string.Format(BeltaTor_Resources.UnableToBindTo, targetDirectory.Name));
            }
        }

        /// <summary>
        /// Provides core synchronization for <see cref="SyncRoles(IIdentityOperationContext,BeltaTor.Model.IUserDirectory,BeltaTor.DirectoryServices.DirectoryCredentials)"/>.
        /// </summary>
        public IEnumerable<DirectoryImportGroupResult> SyncRoles(IIdentityOperationContext context,
            IUserDirectory directory, DirectoryCredentials credentials)
        {
            // Validate params, check permissions.
            var authContext = context.Convert<TContext>();
            var targetDirectory = directory.Convert<TDirectory>() ?? throw new ArgumentNullException("directory");
            if (directory.Id == Guid.Empty)
                throw new IdentityOperationException(BeltaTor_Resources.SyncFailedDirectoryNotCreated);
            context.Config.ThrowIfDirectorySupportCrippled();
            ValidatePermissions(authContext);

            // Invoke, pass return value
            using (var connection = ConnectionFactory.CreateDirectoryConnection(targetDirectory, context.Config))
            {
                if (connection.Bind(credentials))
                {
                    // Disconnected roles are skipped. A role is only added to the results when the
                    // sync changed it or it failed.
                    var roleList = directory.Roles.Where(role => !role.IsDisconnected()).ToList();
                    Log.DebugFormat("Beginning role sync for directory {0}: {1} roles", directory.Name, roleList.Count);
                    var results = new List<DirectoryImportGroupResult>();
                    foreach (var role in roleList)
                    {
                        try
                        {
                            if (Sync.SyncRole(authContext, connection, role))
                            {
                                results.Add(DirectoryImportGroupResult.Success(role));
                                DomainEvents.Raise(new SyncRoleEvent(authContext, directory, role));
                            }
                        }
                        catch (Exception e)
                        {
                            // Here too {0} is filled by the exception and not by the role name.
                            Log.DebugFormat("Role sync failure: {0}", e, role.DirectoryQualifiedName());
                            results.Add(DirectoryImportGroupResult.Failure(role, e));
                        }
                    }
                    Log.DebugFormat("Completed role sync for directory {0}: {1} roles updated, {2} errors",
                        directory.Name, results.Count(x => x.Succeeded), results.Count(x => !x.Succeeded));
                    return results;
                }

                throw new IdentityOperationException(string.Format(BeltaTor_Resources.UnableToBindTo, directory.Name));
            }
        }

        /// <summary>
        /// Returns a set of directory instances useful for querying users and groups.
        /// </summary>
        protected virtual IEnumerable<TDirectory> GetImportDirectories(TContext context, ref string userName)
        {
            using (var repoScope = new DataScope(RepoSource.Inherit<TDirectory>()))
            {
                // Parse any qualifier, using just that directory if one exists.
                var parts = userName.Trim().Split('@');
                if (parts.Length > 1)
                {
                    var alias = parts.Last().ToLowerInvariant();
                    var targetDirectory = repoScope.Repository.Linq<TDirectory>()
                        .SingleOrDefault(x => x.Alias.ToLowerInvariant() == alias && x.AutoImport);
                    if (targetDirectory != null)
                    {
                        // The name is stripped only when the alias matched. If no directory
                        // matched, the whole name, including "@", is searched in every directory.
                        userName = string.Join("@", parts, 0, parts.Length - 1);
                        return targetDirectory.ToEnumerable();
                    }
                }

                // Just grab whatever is available.
                return repoScope.Repository.Linq<TDirectory>().Where(x => x.AutoImport).OrderBy(x => x.Alias).ToList();
            }
        }

        /// <summary>
        /// Locates the directory user matching the specified <paramref name="userName"/>, returning null if not found.
        /// </summary>
        protected virtual DirectoryUser GetImportUser(TContext context, IDirectoryConnection connection, string userName, TDirectory sourceDirectory)
        {
            var serializer = ConnectionFactory.GetSchemaSerializer(sourceDirectory);
            var schema = serializer.DeserializeFrom(sourceDirectory);

            var query = ConnectionFactory.CreateDefaultUserQuery(sourceDirectory);
            query.AddFilter(schema.FieldMappings.UserName, userName);
            var candidates = connection.SearchUsers(query);
            // A name that matches more than one entry is treated as not found, so it is never
            // imported from an arbitrary choice. The search results are enumerated twice.
            if (candidates.Count() > 1)
            {
                Log.WarnFormat("Auto-Import Error: Ambiguous username {0} match found on {1}",
                    userName, sourceDirectory.Name);
                return null;
            }
            return candidates.SingleOrDefault();
        }

        /// <summary>
        /// Performs import and transformation of information from the specified <paramref name="connection"/> and <paramref name="dirUser"/>.
        /// </summary>
        protected virtual TUser ExecuteCreateDirectoryUser(TContext context, IDirectoryConnection connection,
            DirectoryUser dirUser, TDirectory sourceDirectory)
        {
            using (var repoScope = new DataScope(RepoSource.Inherit<TUser>()))
            {
                // Instance the user, and assign automatically inherited group memberships.
                var user = repoScope.Repository.New<TUser>();
                // Initial roles are added first, so the group sync below adds to them rather than
                // replacing them.
                foreach (var role in context.Config.GetInitialRoles<TRole>())
                    user.DirectRoles.AddIfNotContains(role);

                // Copy attributes from the directory user instance to the local user.
                user.Directory = sourceDirectory;
                // Directory fields are copied only when field sync is not Manual. Otherwise the
                // flag lets CopyToUser skip the synced fields.
                dirUser.CopyToUser(user, sourceDirectory.SyncFields != DirectorySyncStatus.Manual);

                // Sync roles manually if not already done by field synchronization.
                if (sourceDirectory.SyncGroups != DirectorySyncStatus.Manual)
                    Sync.UpdateRolesForUser(context, connection, user);

                // Set flags (in lieu of validation)
                user.Info.ResetLockout();
                // Imported users are marked as confirmed and their lockout is reset, because their
                // identity comes from the directory and not from local registration.
                user.Info.RegistrationConfirmed = true;

                // Save and register event for save/update
                repoScope.Repository.Save(user);
                return user;
            }
        }

        /// <summary>
        /// Performs import and transformation of information from the specified <paramref name="connection"/> and <paramref name="dirGroup"/>.
        /// </summary>
        protected virtual TRole ExecuteCreateDirectoryRole(TContext context, IDirectoryConnection connection,
            DirectoryGroup dirGroup, TDirectory sourceDirectory)
        {
            using (var repoScope = new DataScope(RepoSource.Inherit<TRole>()))
            {
                var role = repoScope.Repository.New<TRole>();
                role.Name = dirGroup.Name;
                role.Directory = sourceDirectory;
                role.UniqueDirectoryId = dirGroup.UniqueDirectoryId;

                // Members are linked before the save, so the role and its memberships are saved
                // together.
                Sync.UpdateUsersForRole(context, connection, role);

                repoScope.Repository.Save(role);
                return role;
            }
        }
    }
}
