/*
 * Manages external user directories for an identity system: it saves and deletes directory
 * records, verifies passwords by binding to a directory, lists remote users and groups, imports
 * them as local users and roles, and keeps imported ones in sync. Most public methods follow the
 * same sequence: build the configuration, check the directory support level, check the current
 * principal's administer permission, convert interface arguments to the generic types, open a
 * connection from the factory, bind, and then call a protected virtual Execute step. A domain
 * event is raised only after that step succeeds. Persistence goes through a DataScope over a
 * repository inherited for the entity type. Import validators return an exception instead of
 * throwing, so a batch can record per-item failures and keep going.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Claims;
using Pleasant.Authorization;
using MelveTec;
using Pleasant.Events.Domain;
using Pleasant.Extensions;
using BeltaTor.DirectoryServices;
using BeltaTor.Events.Directory;
using BeltaTor.Localization;
using BeltaTor.Messages;
using BeltaTor.Model;
using BeltaTor.Validation;
using Pleasant.Logging;

namespace BeltaTor
{
    /// <summary>
    /// Generic over the concrete directory, user and role entity types. Public members take
    /// interface types and convert them with Convert&lt;T&gt; before passing them to the protected
    /// virtual steps, so subclasses can override each step without re-checking arguments.
    /// </summary>
    public class DirectoryManager<TDirectory, TUser, TRole> : IDirectoryManager
        where TDirectory : class, IUserDirectory
        where TUser : class, IUser
        where TRole : class, IRole
    {
        /// <summary>
        /// Static, so the language gives one logger per closed generic type rather than one per
        /// instance.
        /// </summary>
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Build is called at the start of each public operation rather than cached, so each
        /// operation sees the configuration as it stands at call time.
        /// </summary>
        private readonly IIdentityConfigurationSource _configurationSource;
        /// <summary>
        /// Supplies directory connections, per-directory validators, default user and group
        /// queries, and schema serializers.
        /// </summary>
        private readonly IDirectoryConnectionFactory _connectionFactory;

        protected IEmailValidation EmailValidation { get; private set; }
        protected IPhoneValidation PhoneValidation { get; private set; }
        /// <summary>
        /// Localized message set that is passed to the directory validators and used for the
        /// validation messages built in this class.
        /// </summary>
        protected BeltaTor.Messages.DirectoryManager Messages { get; private set; }

        /// <summary>
        /// Each of the five dependencies is required; a null one throws before any field is
        /// assigned.
        /// </summary>
        public DirectoryManager(IIdentityConfigurationSource configurationSource, IDirectoryConnectionFactory connectionFactory, IEmailValidation emailValidation, IPhoneValidation phoneValidation, BeltaTor.Messages.DirectoryManager messages)
        {
            if (configurationSource == null)
                throw new ArgumentNullException("configurationSource");
            if (connectionFactory == null)
                throw new ArgumentNullException("connectionFactory");
            if (emailValidation == null)
                throw new ArgumentNullException("emailValidation");
            if (phoneValidation == null)
                throw new ArgumentNullException("phoneValidation");
            if (messages == null)
                throw new ArgumentNullException("messages");
            this._configurationSource = configurationSource;
            this._connectionFactory = connectionFactory;
            this.EmailValidation = emailValidation;
            this.PhoneValidation = phoneValidation;
            this.Messages = messages;
        }

        /// <summary>
        /// Order matters here: support level, then permission, then conversion, then validation,
        /// then persistence. The event is raised only after ExecuteSave returns, so a failed save
        /// raises nothing. The event carries the caller's original interface object, not the
        /// converted one.
        /// </summary>
        public void Save(IUserDirectory directory)
        {
            if (directory == null)
                throw new ArgumentNullException("directory");

            var configuration = _configurationSource.Build();
            // Save requires support to be fully enabled, whereas the import and sync methods only
            // call ThrowIfDirectorySupportCrippled.
            configuration.ThrowIfDirectorySupportDisabled();
            
            this.ValidatePermissions();
            var localDirectory = directory.Convert<TDirectory>();
            this.ValidateDirectory(localDirectory);
            this.ExecuteSave(localDirectory);

            DomainEvents.Raise(new SaveDirectoryEvent(ClaimsPrincipal.Current, directory));
        }

        /// <summary>
        /// Any repository exception is logged with its details and replaced by an
        /// IdentityOperationException carrying a resource message. Callers see only that message,
        /// and the original error is available only in the log. The attribute silences the analyzer
        /// rule against catching Exception.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected virtual void ExecuteSave(TDirectory directory)
        {
            using(var scope = new DataScope(RepoSource.Inherit<TDirectory>()))
            {
                try
                {
                    scope.Repository.Save(directory);
                }
                catch(Exception x)
                {
                    Log.Error("Error saving directory.", x);
                    throw new IdentityOperationException(BeltaTor_Resources.DirectorySaveFailedSeeLog);
                }
            }
        }

        public void Delete(IUserDirectory directory)
        {
            if(directory == null)
                throw new ArgumentNullException("directory");
            // An empty Guid marks a directory that was never persisted, so there is nothing to
            // delete and the request is refused before any permission or repository work.
            if(directory.Id == Guid.Empty)
                throw new IdentityOperationException(BeltaTor_Resources.TransientDirectoryDeleteFailed);

            // The configuration is built only so it can be handed to ValidateDelete.
            var configuration = _configurationSource.Build();
            this.ValidatePermissions();
            var localDirectory = directory.Convert<TDirectory>();
            this.ValidateDelete(localDirectory, configuration);
            this.ExecuteDelete(localDirectory);

            DomainEvents.Raise(new DeleteDirectoryEvent(ClaimsPrincipal.Current, directory));
        }

        /// <summary>
        /// Same shape as ExecuteSave: any repository failure is logged and rethrown as an
        /// IdentityOperationException with a resource message.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected virtual void ExecuteDelete(TDirectory directory)
        {
            using(var scope = new DataScope(RepoSource.Inherit<TDirectory>()))
            {
                try
                {
                    scope.Repository.Delete(directory);
                }
                catch(Exception x)
                {
                    Log.Error("Error deleting directory.", x);
                    throw new IdentityOperationException(BeltaTor_Resources.DirectoryDeleteFailedSeeLog);
                }
            }
        }

        /// <summary>
        /// A missing ClaimsPrincipal.Current is treated the same as a principal that lacks the
        /// permission; both throw an authorization exception naming
        /// AdministerUserDirectoryPermission.
        /// </summary>
        protected virtual void ValidatePermissions()
        {
            var cp = ClaimsPrincipal.Current;
            if(cp == null || !(cp.HasPermission(new AdministerUserDirectoryPermission())))
                throw new IdentityAuthorizationException(new AdministerUserDirectoryPermission(), BeltaTor_Resources.PermissionDeniedUserDirectory);
        }

        /// <summary>
        /// Yields exactly one message when ConnectionType is null, empty or whitespace, and an
        /// empty sequence otherwise.
        /// </summary>
        protected virtual IEnumerable<IdentityValidationMessage> ValidateDirectoryConnectionType(TDirectory directory)
        {
            if(String.IsNullOrWhiteSpace(directory.ConnectionType))
                return new IdentityValidationMessage("ConnectionType", this.Messages.DirectoryConnectionTypeRequired).ToEnumerable();
            return Enumerable.Empty<IdentityValidationMessage>();
        }

        /// <summary>
        /// Runs in two phases. The connection type check runs first, so the factory is never asked
        /// for a validator for a directory that has no connection type. Each phase throws all of
        /// its messages together in one IdentityValidationException.
        /// </summary>
        protected virtual void ValidateDirectory(TDirectory directory)
        {
            var valMessages = ValidateDirectoryConnectionType(directory).ToList();
            if(valMessages.Any())
                throw new IdentityValidationException(valMessages);
            var messages = _connectionFactory.GetDirectoryValidator(directory).Validate<TDirectory, TUser>(directory, this.Messages).ToList();
            if(messages.Any())
                throw new IdentityValidationException(messages);
        }

        /// <summary>
        /// Deleting is refused while any user or role still references the directory. The user
        /// check runs first, so a directory referenced by both reports the user message.
        /// </summary>
        protected virtual void ValidateDelete(TDirectory directory, IIdentityConfiguration configuration)
        {
            using(var scope = new DataScope(RepoSource.Inherit<TDirectory>()))
            {
                if(scope.Repository.Linq<TUser>().Any(x => x.Directory == directory))
                    throw new IdentityOperationException("Attempted to delete directory referenced by user(s).");
                if(scope.Repository.Linq<TRole>().Any(x => x.Directory == directory))
                    throw new IdentityOperationException("Attempted to delete directory referenced by role(s).");
            }
        }

        /// <summary>
        /// Returns an exception instead of throwing it, so the batch import can record it as a
        /// failure for this one item, and returns null when the user is acceptable. importedUsers
        /// holds users created earlier in the same batch, because they may not yet be visible to
        /// the repository queries.
        /// </summary>
        protected Exception ValidateImportUser(IUserDirectory sourceDirectory, DirectoryUser user, IIdentityConfiguration configuration, IEnumerable<TUser> importedUsers)
        {
            // A null user means the directory lookup found nothing for the requested id.
            if(user == null)
                return new IdentityOperationException(BeltaTor_Resources.UserNotFound);

            var valMessages = new List<IdentityValidationMessage>();
            using(var scope = new DataScope(RepoSource.Inherit<TUser>()))
            {
                // The duplicate checks below run only when a user name is present; a blank name
                // yields just the required-name message.
                if(String.IsNullOrWhiteSpace(user.UserName))
                    valMessages.Add(new IdentityValidationMessage("Username", this.Messages.UserNameRequired));
                else
                {
                    var lowerUserName = user.UserName.ToLowerInvariant();
                    // A name clash is detected case-insensitively, both against stored users of
                    // the same directory and against users created earlier in this batch. For
                    // example, "Admin" clashes with a stored "admin".
                    if(scope.Repository.Linq<TUser>().Any(u => u.UserName.ToLowerInvariant() == lowerUserName && u.Directory == sourceDirectory) || importedUsers.Any(x => String.Equals(x.UserName, user.UserName, StringComparison.InvariantCultureIgnoreCase)))
                        valMessages.Add(new IdentityValidationMessage("Username", this.Messages.UserNameDuplicate));

                    // The directory's own unique id must also be unused among this directory's
                    // stored users, again compared ignoring case.
                    if(scope.Repository.Linq<TUser>().Any(u => u.Info.UniqueDirectoryId.ToLowerInvariant() == user.UniqueDirectoryId.ToLowerInvariant() && u.Directory == sourceDirectory))
                        valMessages.Add(new IdentityValidationMessage("Status.UniqueDirectoryId", this.Messages.UniqueDirectoryIdDuplicate));
                }
            }
            // An email clash is checked only against the current batch, case-insensitively. It
            // returns at once as a single-field exception, so any username or unique-id messages
            // gathered above are not reported with it.
            if(!string.IsNullOrEmpty(user.Email) && importedUsers.Any(x => string.Equals(x.Email, user.Email, StringComparison.InvariantCultureIgnoreCase)))
                return new IdentityValidationException("Email", BeltaTor_Resources.UserAlreadyExists);
            // Passes null as the existing user because none exists yet. The email and phone
            // validators receive the directory values only.
            valMessages.AddRange(ValidateSyncUser(null, user, configuration));
            if(valMessages.Any())
                return new IdentityValidationException(valMessages);
            return null;
        }

        /// <summary>
        /// Like ValidateImportUser, returns the problem instead of throwing it. A group without a
        /// name is reported as not found.
        /// </summary>
        protected Exception ValidateImportGroup(TDirectory sourceDirectory, DirectoryGroup group, IEnumerable<TRole> importedGroups)
        {
            if(group == null || group.Name == null)
                return new IdentityOperationException("Group not found.");
            // Checks the batch case-insensitively first. The repository check below uses plain
            // equality on Name within the same directory.
            if(importedGroups.Any(x => String.Equals(x.Name, group.Name, StringComparison.InvariantCultureIgnoreCase)))
                return new IdentityValidationException("Name", this.Messages.GroupNameDuplicate);
            using(var scope = new DataScope(RepoSource.Inherit<TRole>()))
            {
                if(scope.Repository.Linq<TRole>().Any(r => r.Name == group.Name && r.Directory == sourceDirectory))
                    return new IdentityValidationException("Name", this.Messages.GroupNameDuplicate);
            }
            return null;
        }

        /// <summary>
        /// Email and phone are validated only when the directory supplies them; a null value is
        /// skipped rather than reported. user is null during import and is the existing user during
        /// sync.
        /// </summary>
        protected virtual IEnumerable<IdentityValidationMessage> ValidateSyncUser(TUser user, DirectoryUser dirUser, IIdentityConfiguration configuration)
        {
            var valMessages = new List<IdentityValidationMessage>();
            if(dirUser.Email != null)
                valMessages.AddRange(EmailValidation.Validate(user, dirUser.Email, configuration));
            if(dirUser.Phone != null)
                valMessages.AddRange(PhoneValidation.Validate(user, dirUser.Phone, configuration));
            return valMessages;
        }

        /// <summary>
        /// changed is set first, so every return path, including the early false returns, leaves it
        /// defined. A user without a directory returns false instead of throwing, so callers can
        /// fall back to other checks.
        /// </summary>
        public bool VerifyDirectoryPassword(IUser user, string password, out bool changed)
        {
            changed = false;
            if(user == null)
                throw new ArgumentNullException("user");
            
            var v = user.Directory;
            if(v == null)
            {
                Log.DebugFormat("Attempt to verify non-directory user {0}", user.UserName);
                return false;
            }
            var configuration = _configurationSource.Build();
            var localUser = user.Convert<TUser>();
            // When directory support is not fully enabled, only users allowed by
            // CanAccessDirectory get past this point. Everyone else gets a plain false.
            if(!CanAccessDirectory(localUser,configuration))
                return false;
            using(var connection = _connectionFactory.CreateDirectoryConnection(user.Directory, configuration))
            {
                var result=false;
                try
                {
                    // A bind failure surfaces as IdentityOperationException. It is caught and
                    // logged, so result stays false and the caller sees a wrong-password outcome
                    // instead of an error. Other exception types still propagate.
                    result = ExecuteVerifyPassword(connection, localUser, password);
                }
                catch(IdentityOperationException x)
                {
                    //trap bind failures so they suggest a 'bad password' result instead of an exception
                    Log.Warn(string.Format("Directory User Verification Error: {0}", user.DirectoryQualifiedName()), x);
                }
                try
                {
                    // Sync runs only after a successful verification. Fields and groups are synced
                    // only when the directory marks them Automatic; with neither Automatic,
                    // ExecuteSyncUser returns false and changed stays false.
                    if(result)
                        changed = ExecuteSyncUser(connection, localUser, localUser.Directory.SyncFields == DirectorySyncStatus.Automatic, localUser.Directory.SyncGroups == DirectorySyncStatus.Automatic, configuration);
                }
                catch(IdentityValidationException x)
                {
                    Log.Warn(string.Format("Directory User Auto-Sync Error: {0}", user.DirectoryQualifiedName()), x);
                }
                catch(IdentityOperationException x)
                {
                    Log.Warn(string.Format("Directory User Auto-Sync Error: {0}", user.DirectoryQualifiedName()), x);
                }
                return result;
            }
        }

        /// <summary>
        /// Under any support status other than Enabled, directory authentication is limited to
        /// users holding AdministerUsersPermission. Under Enabled, every directory user passes.
        /// </summary>
        protected virtual bool CanAccessDirectory(TUser user, IIdentityConfiguration config)
        {
            if(config.DirectorySupportStatus!=DirectorySupportStatus.Enabled)
                return user.HasPermission(new AdministerUsersPermission());
            return true;
        }
        /// <summary>
        /// The connection maps the user to its bind name. A blank name means the user cannot be
        /// bound, so it returns false without contacting the directory; otherwise the result is
        /// whatever Bind reports.
        /// </summary>
        protected virtual bool ExecuteVerifyPassword(IDirectoryConnection connection, TUser user, string password)
        {
            var credentials = new DirectoryCredentials(connection.GetBindingNameFor(user), password);
            if(String.IsNullOrWhiteSpace(credentials.UserName))
            {
                Log.WarnFormat("User {0} does not have directory credentials", user.UserName);
                return false;
            }
            return connection.Bind(credentials);
        }

        /// <summary>
        /// Uses the same gatekeeping as Save, including full directory validation, because the
        /// query needs a usable connection configuration. A failed bind with the supplied
        /// credentials throws an exception naming the directory.
        /// </summary>
        public IEnumerable<DirectoryUser> ListUsers(IUserDirectory directory, DirectoryCredentials credentials, DirectoryQuery query)
        {
            if(directory == null)
                throw new ArgumentNullException("directory");
            var configuration = _configurationSource.Build();
            configuration.ThrowIfDirectorySupportDisabled();
            this.ValidatePermissions();
            var localDirectory = directory.Convert<TDirectory>();
            this.ValidateDirectory(localDirectory);
            using(var connection = _connectionFactory.CreateDirectoryConnection(localDirectory, configuration))
            {
                if(connection.Bind(credentials))
                    return ExecuteListUsers(connection, localDirectory, query);
                throw new IdentityOperationException(String.Format(BeltaTor_Resources.UnableToBindTo, directory.Name));
            }
        }

        /// <summary>
        /// A null query falls back to the factory's default user query for this directory.
        /// </summary>
        protected virtual IEnumerable<DirectoryUser> ExecuteListUsers(IDirectoryConnection connection, TDirectory directory, DirectoryQuery query)
        {
            query = query ?? _connectionFactory.CreateDefaultUserQuery(directory);
            return connection.SearchUsers(query);
        }

        /// <summary>
        /// Mirrors ListUsers for groups: same checks, same bind-or-throw behavior.
        /// </summary>
        public IEnumerable<DirectoryGroup> ListGroups(IUserDirectory directory, DirectoryCredentials credentials, DirectoryQuery query)
        {
            if(directory == null)
                throw new ArgumentNullException("directory");
            var configuration = _configurationSource.Build();
            configuration.ThrowIfDirectorySupportDisabled();
            this.ValidatePermissions();
            var localDirectory = directory.Convert<TDirectory>();
            this.ValidateDirectory(localDirectory);
            using(var connection = _connectionFactory.CreateDirectoryConnection(localDirectory, configuration))
            {
                if(connection.Bind(credentials))
                    return ExecuteListGroups(connection, localDirectory, query);
                throw new IdentityOperationException(String.Format(BeltaTor_Resources.UnableToBindTo, directory.Name));
            }
        }

        /// <summary>
        /// A null query falls back to the factory's default group query.
        /// </summary>
        protected virtual IEnumerable<DirectoryGroup> ExecuteListGroups(IDirectoryConnection connection, TDirectory tDirectory, DirectoryQuery query)
        {
            query = query ?? _connectionFactory.CreateDefaultGroupQuery(tDirectory);
            return connection.SearchGroups(query);
        }

        /// <summary>
        /// Validates the whole id list before anything is created. If the bind fails, no exception
        /// is thrown: the method returns an empty sequence and raises no events.
        /// </summary>
        public IEnumerable<DirectoryImportUserResult> ImportUsers(IUserDirectory directory, DirectoryCredentials credentials, IEnumerable<string> uniqueDirectoryIds)
        {
            if(directory == null)
                throw new ArgumentNullException("directory");
            if(directory.Id == Guid.Empty)
                throw new IdentityOperationException(BeltaTor_Resources.ImportUsersFailedDirectoryNotCreated);
            if(uniqueDirectoryIds == null)
                throw new ArgumentNullException("uniqueDirectoryIds");
            // Materialized once so the checks, counts and import loop below do not re-enumerate
            // the caller's sequence.
            uniqueDirectoryIds = uniqueDirectoryIds.ToList();
            if(uniqueDirectoryIds.Any(String.IsNullOrWhiteSpace))
                throw new ArgumentException(BeltaTor_Resources.ImportListHasNull, "uniqueDirectoryIds");
            var configuration = _configurationSource.Build();
            configuration.ThrowIfDirectorySupportCrippled();
            this.ValidatePermissions();
            // The slot check counts every requested id, including duplicates that will later fail.
            // For example, 3 remaining slots and 5 ids throws before any connection is opened,
            // even if only 3 ids are distinct.
            var numberOfSlots = configuration.RemainingUserSlots();
            if(numberOfSlots < uniqueDirectoryIds.Count())
                throw new IdentityOperationException(String.Format(BeltaTor_Resources.ImportFailedTooFewSlots, uniqueDirectoryIds.Count(), numberOfSlots));

            var localDirectory = directory.Convert<TDirectory>();
            using(var connection = this._connectionFactory.CreateDirectoryConnection(localDirectory, configuration))
            {
                var results = Enumerable.Empty<DirectoryImportUserResult>();
                if(connection.Bind(credentials))
                    results = ExecuteImportUsers(connection, localDirectory, uniqueDirectoryIds, configuration);
                // One ImportUserEvent is raised per result, for failures as well as successes.
                results.ForEach(x => DomainEvents.Raise(new ImportUserEvent(ClaimsPrincipal.Current, directory, x)));
                return results;
            }
        }

        /// <summary>
        /// Processes ids in order and never stops on a failure: each id ends up as exactly one
        /// Success or Failure entry in the returned list.
        /// </summary>
        protected virtual IEnumerable<DirectoryImportUserResult> ExecuteImportUsers(IDirectoryConnection connection, TDirectory directory, IEnumerable<string> uniqueDirectoryIds, IIdentityConfiguration configuration)
        {
            var results = new List<DirectoryImportUserResult>();
            Log.TraceFormat("Beginning import of {0} directory users from {1}", uniqueDirectoryIds.Count(), directory.Name);
            // One stopwatch accumulates across all iterations. It starts after the directory
            // lookup, so the logged total covers validation and creation only.
            var sw = new Stopwatch();
            foreach(var uniqueDirectoryId in uniqueDirectoryIds)
            {
                TUser addedUser = null;
                Exception ex;
                // An id already present in the results, compared as an exact string, fails without
                // contacting the directory.
                if(results.Any(x=>x.UniqueDirectoryId==uniqueDirectoryId))
                    ex = new IdentityOperationException(BeltaTor_Resources.ImportFailedDistinguishedDuplicate);
                else
                {
                    try 
                    {
                        var dUser = connection.GetUser(uniqueDirectoryId);
                        sw.Start();
                        // Only the successful results are passed on, so each later id is checked
                        // against users created earlier in this batch.
                        ex = this.ValidateImportUser(directory, dUser, configuration, results.Where(x => x.Succeeded).Select(x => x.Result<TUser>()));
                        if(ex == null)
                            addedUser = this.ExecuteCreateDirectoryUser(connection, dUser, directory, configuration);
                    }
                    catch(Exception x)
                    {
                        ex = x;
                    }
                    finally
                    {
                        sw.Stop();
                    }
                }
                if(ex == null)
                    results.Add(DirectoryImportUserResult.Success(addedUser));
                else
                {
                    Log.Debug("Failed to import user " + uniqueDirectoryId, ex);
                    results.Add(DirectoryImportUserResult.Failure(uniqueDirectoryId, ex));
                }
            }
            Log.TraceFormat("Total import time spent on creating and validating users: {0}ms", sw.ElapsedMilliseconds);
            return results;
        }
        
        /// <summary>
        /// Mirrors ImportUsers for groups, but there is no slot limit. A failed bind likewise
        /// returns an empty sequence without events.
        /// </summary>
        public IEnumerable<DirectoryImportGroupResult> ImportGroups(IUserDirectory directory, DirectoryCredentials credentials, IEnumerable<string> uniqueDirectoryIds)
        {
            if(directory == null)
                throw new ArgumentNullException("directory");
            if(directory.Id == Guid.Empty)
                throw new IdentityOperationException(BeltaTor_Resources.ImportGroupsFailedDirectoryNotCreated);
            if(uniqueDirectoryIds == null)
                throw new ArgumentNullException("uniqueDirectoryIds");
            uniqueDirectoryIds = uniqueDirectoryIds.ToList();
            if(uniqueDirectoryIds.Any(String.IsNullOrWhiteSpace))
                throw new ArgumentException(BeltaTor_Resources.ImportListHasNull, "uniqueDirectoryIds");
            var configuration = _configurationSource.Build();
            configuration.ThrowIfDirectorySupportCrippled();
            this.ValidatePermissions();
            var localDirectory = directory.Convert<TDirectory>();
            using(var connection = this._connectionFactory.CreateDirectoryConnection(localDirectory, configuration))
            {
                var results = Enumerable.Empty<DirectoryImportGroupResult>();
                if(connection.Bind(credentials))
                    results = ExecuteImportGroups(connection, localDirectory, uniqueDirectoryIds, configuration);
                // One ImportGroupEvent is raised per result, whether it succeeded or failed.
                results.ForEach(x => DomainEvents.Raise(new ImportGroupEvent(ClaimsPrincipal.Current, directory, x)));
                return results;
            }
        }

        /// <summary>
        /// There is no up-front duplicate-id check here; a repeated id is caught instead by the
        /// batch name check in ValidateImportGroup.
        /// </summary>
        protected virtual IEnumerable<DirectoryImportGroupResult> ExecuteImportGroups(IDirectoryConnection connection, TDirectory directory, IEnumerable<string> uniqueDirectoryIds, IIdentityConfiguration configuration)
        {
            var results = new List<DirectoryImportGroupResult>();
            Log.TraceFormat("Beginning import of {0} directory groups from {1}", uniqueDirectoryIds.Count(), directory.Name);
            var sw = new Stopwatch();
            foreach(var uniqueDirectoryId in uniqueDirectoryIds)
            {
                TRole addedRole = null;
                Exception ex;
                try 
                {
                    var dGroup = connection.GetGroup(uniqueDirectoryId);
                    sw.Start();
                    // Only successful results are passed, so names created earlier in this batch
                    // count as taken.
                    ex = this.ValidateImportGroup(directory, dGroup, results.Where(x => x.Succeeded).Select(x => x.Result<TRole>()));
                    if(ex == null)
                        addedRole = this.ExecuteCreateDirectoryRole(dGroup, directory);
                }
                catch(Exception x)
                {
                    ex = x;
                }
                finally
                {
                    sw.Stop();
                }
                // Success needs both no captured exception and a returned role. Otherwise a
                // Failure is recorded with whatever exception was captured.
                if(ex == null && addedRole != null)
                    results.Add(DirectoryImportGroupResult.Success(addedRole));
                else
                {
                    Log.Debug("Failed to import group " + uniqueDirectoryId, ex);
                    results.Add(DirectoryImportGroupResult.Failure(uniqueDirectoryId, ex));
                }
            }
            Log.TraceFormat("Total import time spent on creating and validating roles: {0}ms", sw.ElapsedMilliseconds);
            return results;
        }

        /// <summary>
        /// Authenticates the found user by binding as that user with the given password on a fresh
        /// connection. It returns null when authentication does not succeed, a Failure when
        /// validation rejects the user, and a Success after creating and saving the user.
        /// </summary>
        private DirectoryImportUserResult TryImportUser(TDirectory sourceDirectory, IIdentityConfiguration config, DirectoryUser foundUser, string password)
        {
            using(var connection = this._connectionFactory.CreateDirectoryConnection(sourceDirectory, config))
            {
                var credentials = new DirectoryCredentials(connection.GetBindingNameFor(sourceDirectory, foundUser), password);
                var authenticated = false;
                try
                {
                    // A blank bind name counts as not authenticated and skips the bind; a bind
                    // that throws IdentityOperationException is logged and also counts as not
                    // authenticated.
                    authenticated = !String.IsNullOrWhiteSpace(credentials.UserName) && connection.Bind(credentials);
                }
                catch(IdentityOperationException x)
                {
                    Log.Warn(string.Format("Bind Error on Auto-Import: {0} [{1}]", credentials.UserName, sourceDirectory.Name), x);
                }

                if(authenticated)
                {
                    // The slot check happens only after authentication, and it throws instead of
                    // returning a Failure, so ImportUser surfaces it as an error.
                    if(config.RemainingUserSlots() < 1)
                        throw new IdentityOperationException(BeltaTor_Resources.ImportFailedNoSlots);
                    // Validated alone, with an empty batch, since only one user is created.
                    var ex = ValidateImportUser(sourceDirectory, foundUser, config, Enumerable.Empty<TUser>());
                    if(ex != null)
                        return DirectoryImportUserResult.Failure(credentials.UserName, ex);
                    var user = ExecuteCreateDirectoryUser(connection, foundUser, sourceDirectory, config);
                    var result = DirectoryImportUserResult.Success(user);
                    DomainEvents.Raise(new ImportUserEvent(ClaimsPrincipal.Current, sourceDirectory, result));
                    return result;
                }
                return null;
            }
        }

        /// <summary>
        /// Searches the auto-import directories for userName and creates a local user if the
        /// password binds. Authorization comes from that bind rather than from ValidatePermissions.
        /// The method is refused when manual confirmation is required.
        /// </summary>
        public DirectoryImportUserResult ImportUser(string userName, string password)
        {
            if(String.IsNullOrWhiteSpace(userName))
                throw new ArgumentNullException("userName");
            if(String.IsNullOrWhiteSpace(password))
                throw new ArgumentNullException("password");
            var configuration = _configurationSource.Build();
            configuration.ThrowIfDirectorySupportCrippled();
            if(configuration.ManualConfirmationRequired)
                throw new IdentityOperationException(BeltaTor_Resources.AutoCreateUserDisabled);
            
            DirectoryUser foundUser = null;
            var sourceDirectory = default(TDirectory);

            var errors = new List<Exception>();
            // GetImportDirectories may rewrite userName through ref, removing an "@alias" suffix
            // when that alias picks a single directory; the search below uses the rewritten name.
            foreach(var directory in GetImportDirectories(ref userName))
            {
                using(var connection = this._connectionFactory.CreateDirectoryConnection(directory, configuration))
                {
                    try
                    {
                        // Binds with null credentials; the return value is not checked before
                        // searching.
                        connection.Bind(null);
                        foundUser = GetImportUser(connection, userName, directory);
                        // The first directory to produce exactly one match wins; later directories
                        // are not searched.
                        if(foundUser != null)
                        {
                            sourceDirectory = directory;
                            break;
                        }

                    }
                    catch(Exception x)
                    {
                        // A failing directory is recorded, and the search moves on to the next
                        // one.
                        errors.Add(x);
                    }
                }
            }
            // Errors become an exception only if no directory found the user. With no match and no
            // errors, the method returns null.
            if(foundUser == null && errors.Any())
                throw new AggregateException(errors);

            DirectoryImportUserResult result=null;
            if(foundUser != null)
            {
                try
                {
                    result = TryImportUser(sourceDirectory, configuration, foundUser, password);
                }
                catch(Exception ex)
                {
                    // A failure while importing is thrown together with any errors from
                    // directories searched earlier.
                    errors.Add(ex);
                    throw new AggregateException(errors);
                }
            }

            // When the user was found despite earlier directory errors, those errors are only
            // logged.
            if(errors.Count>0)
                Log.Warn(new AggregateException(errors));
            return result;
        }

        /// <summary>
        /// Resyncs one existing directory user with the requested parts. At least one of syncFields
        /// or syncRoles must be true. An event is raised only when something actually changed, and
        /// a failed bind throws.
        /// </summary>
        public void SyncUser(IUser user, DirectoryCredentials credentials, bool syncFields, bool syncRoles)
        {
            if(user == null)
                throw new ArgumentNullException("user");
            if(user.Id == Guid.Empty)
                throw new IdentityOperationException(BeltaTor_Resources.SyncFailedUserNotCreated);
            if(user.Directory == null)
                throw new ArgumentException(BeltaTor_Resources.NotDirectoryUser, "user");
            if(!syncFields && !syncRoles)
                throw new IdentityOperationException(BeltaTor_Resources.NoOperationRequested);
            var configuration = _configurationSource.Build();
            configuration.ThrowIfDirectorySupportCrippled();
            this.ValidatePermissions();
            var localDirectory = user.Directory.Convert<TDirectory>();
            var localUser = user.Convert<TUser>();
            using(var connection = this._connectionFactory.CreateDirectoryConnection(localDirectory, configuration))
            {
                if(connection.Bind(credentials))
                {
                    var result = ExecuteSyncUser(connection, localUser, syncFields, syncRoles, configuration);
                    if(result)
                        DomainEvents.Raise(new SyncUserEvent(ClaimsPrincipal.Current, localDirectory, localUser));
                }
                else
                    throw new IdentityOperationException(String.Format(BeltaTor_Resources.UnableToBindTo, localDirectory.Name));
            }
        }

        /// <summary>
        /// Syncs each connected, enabled user of the directory with the requested parts. Only
        /// changed users appear as successes, unchanged users produce no entry, and each failing
        /// user becomes a Failure while the loop continues.
        /// </summary>
        public IEnumerable<DirectoryImportUserResult> SyncUsers(IUserDirectory directory, DirectoryCredentials credentials, bool syncFields, bool syncRoles)
        {
            if(directory == null)
                throw new ArgumentNullException("directory");
            if(directory.Id == Guid.Empty)
                throw new IdentityOperationException(BeltaTor_Resources.SyncFailedDirectoryNotCreated);
            if(!syncFields && !syncRoles)
                throw new IdentityOperationException(BeltaTor_Resources.NoOperationRequested);
            var configuration = _configurationSource.Build();
            configuration.ThrowIfDirectorySupportCrippled();
            this.ValidatePermissions();
            var localDirectory = directory.Convert<TDirectory>();
            using(var connection = this._connectionFactory.CreateDirectoryConnection(localDirectory, configuration))
            {
                if(connection.Bind(credentials))
                {
                    // Users the code marks disconnected, and disabled users, are skipped before
                    // the loop starts, so they are neither updated nor reported.
                    var users = directory.Users.Where(user => !user.IsDisconnected() && !user.Info.Disabled).ToList();
                    Log.DebugFormat("Beginning user sync for directory {0}: {1} users", directory.Name, users.Count);
                    var results = new List<DirectoryImportUserResult>();
                    foreach(var user in users)
                    {
                        try
                        {
                            if(ExecuteSyncUser(connection, user.Convert<TUser>(), syncFields, syncRoles, configuration))
                            {
                                results.Add(DirectoryImportUserResult.Success(user));
                                DomainEvents.Raise(new SyncUserEvent(ClaimsPrincipal.Current, directory, user));
                            }
                        }
                        catch(Exception x)
                        {
                            Log.DebugFormat("User sync failure: {0}", x, user.DirectoryQualifiedName());
                            results.Add(DirectoryImportUserResult.Failure(user, x));
                        }
                    }
                    // The counts come from the result list, so users that needed no change are
                    // counted in neither figure.
                    Log.DebugFormat("Completed user sync for directory {0}: {1} users updated, {2} errors", directory.Name, results.Count(x => x.Succeeded), results.Count(x => !x.Succeeded));
                    return results;
                }
                throw new IdentityOperationException(String.Format(BeltaTor_Resources.UnableToBindTo, directory.Name));
            }
        }

        /// <summary>
        /// Returns true when either the fields or the roles changed. A user that can no longer be
        /// found in the directory throws instead of returning false.
        /// </summary>
        protected virtual bool ExecuteSyncUser(IDirectoryConnection connection, TUser user, bool syncFields, bool syncRoles, IIdentityConfiguration configuration)
        {
            if(!syncFields && !syncRoles)
                return false;
            var dirUser = connection.GetUser(user);
            if(dirUser == null)
                throw new IdentityOperationException(
                    string.Format(
                        BeltaTor_Resources.DirectorySyncFailedUnableToLocate,
                        user.UserName,
                        user.Info.UniqueDirectoryId,
                        user.Directory.Name
                        ));
            var sync = false;
            if(syncFields)
            {
                // Validation runs before any field is copied, so an invalid email or phone leaves
                // the user untouched and the role sync below is also skipped.
                var messages = ValidateSyncUser(user, dirUser, configuration);
                if(messages.Any())
                    throw new IdentityValidationException(messages);
                // CopyToUser's return value reports whether any field changed.
                sync = dirUser.CopyToUser(user, true);
            }
            if(syncRoles && ExecuteUpdateRolesForUser(user, connection.GetGroupsForUser(dirUser)))
            {
                sync = true;
                user.Info.UpdateAccessStamp();
                LogManager.GetLogger("ClaimMismatchLogger").DebugFormat("Directory {0} sync of user updating access stamp for {1}: {2}", user.Directory.Name, user.DisplayName, user.Info.AccessStamp);
            }
            return sync;
        }

        /// <summary>
        /// Replaces the user's directory-backed roles with the stored roles of the user's directory
        /// whose UniqueDirectoryId matches one of the groups, ignoring case. For example, current
        /// directory roles {A, B} and groups mapping to {B, C} differ, so the user ends up with {B,
        /// C} and true is returned.
        /// </summary>
        protected virtual bool ExecuteUpdateRolesForUser(TUser user, IEnumerable<DirectoryGroup> newDirectoryGroups)
        {
            using(var scope = new DataScope(RepoSource.Inherit<TRole>()))
            {
                // Any role that has a directory counts as directory-backed here, whichever
                // directory it belongs to; roles without a directory are never touched.
                var existingDirectoryRoleIds = user.DirectRoles.Where(x => x.Directory != null).ToList();
                var newGroupIds = newDirectoryGroups.Select(x => x.UniqueDirectoryId.ToLowerInvariant()).ToList();
                // A group without a matching stored role in the user's directory is ignored, since
                // there is nothing to assign.
                var matchingDirectoryRoles = scope.Repository.Linq<TRole>().Where(x => x.Directory == user.Directory && newGroupIds.Contains(x.UniqueDirectoryId.ToLowerInvariant())).ToList();
                // The two lists are compared as sets using the roles' own equality in both
                // directions. The replacement happens only when they differ, so an unchanged set
                // returns false and leaves DirectRoles alone.
                if(existingDirectoryRoleIds.Except(matchingDirectoryRoles).Any() || matchingDirectoryRoles.Except(existingDirectoryRoleIds).Any())
                {
                    user.DirectRoles.RemoveMatching(x => x.Directory != null);
                    user.DirectRoles.AddRange(matchingDirectoryRoles);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Resyncs one existing directory role. An event is raised only if CopyToRole reports a
        /// change, and a failed bind throws.
        /// </summary>
        public void SyncRole(IRole role, DirectoryCredentials credentials)
        {
            if(role == null)
                throw new ArgumentNullException("role");
            if(role.Id == Guid.Empty)
                throw new IdentityOperationException(BeltaTor_Resources.SyncFailedRoleNotCreated);
            if(role.Directory == null)
                throw new ArgumentException(BeltaTor_Resources.NotDirectoryRole, "role");
            var configuration = _configurationSource.Build();
            configuration.ThrowIfDirectorySupportCrippled();
            this.ValidatePermissions();
            var localDirectory = role.Directory.Convert<TDirectory>();
            var localRole = role.Convert<TRole>();
            using(var connection = this._connectionFactory.CreateDirectoryConnection(localDirectory, configuration))
            {
                if(connection.Bind(credentials))
                {
                    var result = ExecuteSyncRole(connection, localRole, configuration);
                    if(result)
                        DomainEvents.Raise(new SyncRoleEvent(ClaimsPrincipal.Current, localDirectory, localRole));
                }
                else
                    throw new IdentityOperationException(String.Format(BeltaTor_Resources.UnableToBindTo, localDirectory.Name));
            }
        }

        /// <summary>
        /// Syncs every connected role of the directory. Only changed roles are reported as
        /// successes, and each failure is recorded while the loop continues.
        /// </summary>
        public IEnumerable<DirectoryImportGroupResult> SyncRoles(IUserDirectory directory, DirectoryCredentials credentials)
        {
            if(directory == null)
                throw new ArgumentNullException("directory");
            if(directory.Id == Guid.Empty)
                throw new IdentityOperationException(BeltaTor_Resources.SyncFailedDirectoryNotCreated);
            var configuration = _configurationSource.Build();
            configuration.ThrowIfDirectorySupportCrippled();
            this.ValidatePermissions();
            var localDirectory = directory.Convert<TDirectory>();
            using(var connection = this._connectionFactory.CreateDirectoryConnection(localDirectory, configuration))
            {
                if(connection.Bind(credentials))
                {
                    var roles = directory.Roles.Where(role => !role.IsDisconnected()).ToList();
                    Log.DebugFormat("Beginning role sync for directory {0}: {1} roles", directory.Name, roles.Count);
                    var results = new List<DirectoryImportGroupResult>();
                    foreach(var role in roles)
                    {
                        try
                        {
                            if(ExecuteSyncRole(connection, role.Convert<TRole>(), configuration))
                            {
                                results.Add(DirectoryImportGroupResult.Success(role));
                                DomainEvents.Raise(new SyncRoleEvent(ClaimsPrincipal.Current, directory, role));
                            }
                        }
                        catch(Exception x)
                        {
                            Log.DebugFormat("Role sync failure: {0}", x, role.DirectoryQualifiedName());
                            results.Add(DirectoryImportGroupResult.Failure(role, x));
                        }
                    }
                    Log.DebugFormat("Completed role sync for directory {0}: {1} roles updated, {2} errors", directory.Name, results.Count(x => x.Succeeded), results.Count(x => !x.Succeeded));
                    return results;
                }
                throw new IdentityOperationException(String.Format(BeltaTor_Resources.UnableToBindTo, directory.Name));
            }
        }

        /// <summary>
        /// The group is looked up by the role's stored UniqueDirectoryId. A missing group throws,
        /// so a batch sync reports it as a failure; otherwise the method returns whether CopyToRole
        /// changed anything.
        /// </summary>
        protected virtual bool ExecuteSyncRole(IDirectoryConnection connection, TRole role, IIdentityConfiguration configuration)
        {
            var dirGroup = connection.GetGroup(role.UniqueDirectoryId);
            if(dirGroup == null)
                throw new IdentityOperationException(
                    string.Format(
                        BeltaTor_Resources.DirectorySyncFailedUnableToLocate,
                        role.Name,
                        role.UniqueDirectoryId,
                        role.Directory.Name
                        ));
            return dirGroup.CopyToRole(role);
        }

        /// <summary>
        /// For "user1@sales", the alias "sales" is compared ignoring case with the auto-import
        /// directories. On a match userName becomes "user1" and only that directory is returned;
        /// "a@b@sales" becomes "a@b". Otherwise every auto-import directory is returned, ordered by
        /// alias, and userName is left as passed in.
        /// </summary>
        protected virtual IEnumerable<TDirectory> GetImportDirectories(ref string userName)
        {
            using(var scope = new DataScope(RepoSource.Inherit<TDirectory>()))
            {
                var split = userName.Trim().Split('@');
                if(split.Length > 1)
                {
                    var alias = split.Last().ToLowerInvariant();
                    // SingleOrDefault throws if two auto-import directories share the alias
                    // ignoring case.
                    var directory = scope.Repository.Linq<TDirectory>().SingleOrDefault(x => x.Alias.ToLowerInvariant() == alias && x.AutoImport);
                    if(directory != null)
                    {
                        userName = string.Join("@", split, 0, split.Length - 1);
                        return directory.ToEnumerable();
                    }
                }
                // Materialized with ToList so the query runs before the scope is disposed.
                return scope.Repository.Linq<TDirectory>().Where(x => x.AutoImport).OrderBy(x => x.Alias).ToList();
            }
        }

        /// <summary>
        /// Filters the default user query on the attribute that the directory's schema maps to user
        /// names.
        /// </summary>
        protected virtual DirectoryUser GetImportUser(IDirectoryConnection connection, string userName, TDirectory sourceDirectory)
        {
            var schema = this._connectionFactory.GetSchemaSerializer(sourceDirectory).DeserializeFrom(sourceDirectory);
            var query = this._connectionFactory.CreateDefaultUserQuery(sourceDirectory);
            query.AddFilter(schema.FieldMappings.UserName, userName);
            var results = connection.SearchUsers(query);
            // An ambiguous match is logged and returned as null, which ImportUser treats like no
            // match, so it moves on to the next directory.
            if(results.Count() > 1)
            {
                Log.WarnFormat("Auto-Import Error: Ambiguous username {0} match found on {1}", userName, sourceDirectory.Name);
                return null;
            }
            return results.SingleOrDefault();
        }
        
        /// <summary>
        /// Builds and saves a new local user from the directory entry. The directory is assigned
        /// before fields and groups are copied, and fields and groups are each applied unless the
        /// directory marks them Manual.
        /// </summary>
        protected virtual TUser ExecuteCreateDirectoryUser(IDirectoryConnection connection, DirectoryUser dirUser, TDirectory sourceDirectory, IIdentityConfiguration configuration)
        {
            using(var scope = new DataScope(RepoSource.Inherit<TUser>()))
            {
                var user = scope.Repository.New<TUser>();
                var initialRoles = configuration.GetInitialRoles<TRole>();
                // The configured initial roles are added first. ExecuteUpdateRolesForUser can
                // later replace only the directory-backed ones, so initial roles without a
                // directory survive.
                foreach(var role in initialRoles)
                    user.DirectRoles.AddIfNotContains(role);
                user.Directory = sourceDirectory;
                dirUser.CopyToUser(user, sourceDirectory.SyncFields != DirectorySyncStatus.Manual);
                if(sourceDirectory.SyncGroups != DirectorySyncStatus.Manual)
                    ExecuteUpdateRolesForUser(user, connection.GetGroupsForUser(dirUser));
                // Imported users start with any lockout cleared and registration already
                // confirmed.
                user.Info.ResetLockout();
                user.Info.RegistrationConfirmed = true;
                scope.Repository.Save(user);
                return user;
            }
        }
        /// <summary>
        /// The new role takes its name and unique id from the group and is tied to the source
        /// directory before it is saved.
        /// </summary>
        protected virtual TRole ExecuteCreateDirectoryRole(DirectoryGroup dirGroup, TDirectory sourceDirectory)
        {
            using(var scope = new DataScope(RepoSource.Inherit<TRole>()))
            {
                var role = scope.Repository.New<TRole>();
                role.Name = dirGroup.Name;
                role.Directory = sourceDirectory;
                role.UniqueDirectoryId = dirGroup.UniqueDirectoryId;
                scope.Repository.Save(role);
                return role;
            }
        }
    }
}
