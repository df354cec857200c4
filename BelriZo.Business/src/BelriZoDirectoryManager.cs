/*
 * Extends the generic directory manager with reset users, which are directory accounts imported
 * into a separate repository type and kept in step with the directory. ImportResetUsers checks the
 * id list, permissions and capacity, binds a connection and hands each id to
 * ExecuteImportResetUsers. That method validates each id with ValidateImportUser and
 * ValidateResetUser before CreateResetUser saves it. SyncResetUser binds, and ExecuteSyncResetUser
 * finds the account again, validates it, then copies changed attributes through
 * CopyDirectoryUserToResetUser. Normal directory user creation can also add a private credential
 * folder, and a directory cannot be deleted while reset users still point at it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Claims;
using System.Security.Principal;
using BelriZo.Business.Data;
using MelveTec;
using Pleasant.Extensions;
using BeltaTor;
using BeltaTor.DirectoryServices;
using BeltaTor.Localization;
using BeltaTor.Model;
using BeltaTor.Validation;
using Pleasant.Reflection;
using Pleasant.Events.Domain;
using BeltaTor.Events.Directory;
using IUser = BelriZo.Business.Data.IUser;
using IRole = BelriZo.Business.Data.IRole;
using IUserDirectory = BelriZo.Business.Data.IUserDirectory;

namespace BelriZo.Business {
    public class BelriZoDirectoryManager : DirectoryManager<IUserDirectory, IUser, IRole> {
        /// <summary>
        /// Kept here as well as passed to base, because the reset-user import and sync paths build
        /// their own configurations and connections.
        /// </summary>
        private readonly IDirectoryConnectionFactory _connectionFactory;
        private readonly IIdentityConfigurationSource _configSource;
        protected IGlobalSettings GlobalSettings { get; private set; }
        protected IAuditService AuditService { get; private set; }

        public BelriZoDirectoryManager(IIdentityConfigurationSource configurationSource, 
                               IDirectoryConnectionFactory connectionFactory,
                               IEmailValidation emailValidation,
                               IPhoneValidation phoneValidation,
                               BeltaTor.Messages.DirectoryManager messages,
                               IGlobalSettings globalSettings,
                               IAuditService auditService)
            : base(configurationSource, connectionFactory,emailValidation, phoneValidation, messages) {
            // Only the two dependencies this class adds are null-checked here; the rest go
            // straight to the base constructor.
            if (globalSettings == null) throw new ArgumentNullException("globalSettings");
            if (auditService == null) throw new ArgumentNullException("auditService");
            GlobalSettings = globalSettings;
            AuditService = auditService;
            _connectionFactory = connectionFactory;
            _configSource = configurationSource;
        }

        /// <summary>
        /// The base creates the user first, so its Id and qualified name exist for the audit
        /// context. The private folder group is created only when the auto-create setting is on,
        /// and that setting is read through a newly built GlobalSettings.
        /// </summary>
        protected override IUser ExecuteCreateDirectoryUser(IDirectoryConnection connection, DirectoryUser dirUser, IUserDirectory sourceDirectory, IIdentityConfiguration configuration) {
            var newUser = base.ExecuteCreateDirectoryUser(connection, dirUser, sourceDirectory, configuration);

            var bl = new BelriZoBusinessLayer();
            var globalSettings = new GlobalSettings(bl);
            if (globalSettings.AutoCreatePrivateFolders) {
                // The audit context runs as the new user in an internal session with a freshly
                // generated session id.
                var auditControl = new BelriZoDataContext(newUser.Id, newUser.DirectoryQualifiedName(), "0.0.0.0", Guid.NewGuid().ToString(), AuditSessionType.Internal);
                PrivateCredentialFolderHelper.CreatePrivateCredentialGroup(newUser, auditControl, GlobalSettings, AuditService);
            }
            return newUser;
        }

        /// <summary>
        /// Imports directory accounts as reset users inside one transaction scope and returns one
        /// result per requested id. Validation, permission and capacity checks all run before the
        /// directory is contacted. If the bind fails, the scope still completes and an empty
        /// sequence is returned without raising any events.
        /// </summary>
        public IEnumerable<DirectoryImportUserResult> ImportResetUsers(Guid directoryId, DirectoryCredentials credentials, IEnumerable<string> uniqueIds) {
            using (var scope = new TransactionDataScope(RepoSource.Inherit<IUserDirectory>())) {
                if (directoryId == Guid.Empty) throw new IdentityOperationException("Unable to import users. Directory has not been created yet.");

                var directory = scope.Repository.SingleOrDefault<IUserDirectory>(directoryId);
                if (directory == null) throw new ArgumentNullException("directory");

                if (uniqueIds == null) throw new ArgumentNullException("distinguishedNames");

                // The list is materialised once, so the blank check, the count and the import loop
                // all see the same snapshot instead of re-running a lazy source.
                uniqueIds = uniqueIds.ToList();
                if (uniqueIds.Any(string.IsNullOrWhiteSpace)) throw new ArgumentException("Import list must not have null or empty values.", "uniqueIds");

                ValidatePermissions();
                    
                var resetUserLimit = PasswordServerActivation.ResetUserLimit;
                var existingResetUserCount = scope.Repository.Count<IResetUser>();
                // Capacity is checked for the whole batch up front, and duplicate ids still count
                // toward its size. With a limit of 100 and 97 existing reset users, importing 5
                // ids fails with "Unable to import 5 users. 3 slots remaining." and nothing is
                // imported.
                if (resetUserLimit - existingResetUserCount < uniqueIds.Count()) throw new IdentityOperationException(string.Format("Unable to import {0} users. {1} slots remaining.",uniqueIds.Count(),resetUserLimit - existingResetUserCount));

                var configuration = _configSource.Build();

                using (var connection = _connectionFactory.CreateDirectoryConnection(directory, configuration)) {
                    var results = Enumerable.Empty<DirectoryImportUserResult>();

                    if (connection.Bind(credentials)) 
                        results = ExecuteImportResetUsers(connection, configuration, directory, uniqueIds);

                    // An event is raised for every result, including failures, before the scope is
                    // flushed.
                    results.ForEach(x => DomainEvents.Raise(new ImportUserEvent(ClaimsPrincipal.Current, directory, x)));

                    scope.FlushAndComplete();
                    return results;
                }
            }
        }

        /// <summary>
        /// Ids are processed one at a time, so a failure becomes a result instead of stopping the
        /// batch. Successes so far feed into the validation of later ids.
        /// </summary>
        protected IEnumerable<DirectoryImportUserResult> ExecuteImportResetUsers(IDirectoryConnection connection, IIdentityConfiguration configuration, IUserDirectory directory, IEnumerable<string> uniqueIds) {
            var results = new List<DirectoryImportUserResult>();

            foreach (var uniqueId in uniqueIds)
            {
                ResetUser resetUser = null;
                Exception validation;

                // Each id is compared with the UniqueDirectoryId of the results already recorded.
                if (results.Any(x => x.UniqueDirectoryId == uniqueId)) {
                    validation = new IdentityOperationException("Duplicate unique ids in import list.");
                } else {
                    try {
                        var dirUser = connection.GetUser(uniqueId);
                        // Import validation is given only the users imported successfully so far
                        // in this batch. The reset-user uniqueness check runs only if import
                        // validation passes.
                        validation = ValidateImportUser(directory, dirUser, configuration, results.Where(x => x.Succeeded).Select(x => x.Result<IUser>()));
                        validation = validation ?? ValidateResetUser(directory, dirUser);

                        if (validation == null) {
                            resetUser = CreateResetUser(dirUser, directory, configuration);
                        }
                    } catch (Exception e) {
                        // Any exception, including one from the directory lookup, becomes this
                        // id's failure result and the loop moves on.
                        validation = e;
                    }
                }

                if (validation == null)
                    results.Add(DirectoryImportUserResult.Success(resetUser.CopyToUser()));
                else
                    results.Add(DirectoryImportUserResult.Failure(uniqueId, validation));

            }

            return results;
        }

        /// <summary>
        /// Requires a saved reset user that belongs to a directory. A new configuration is built
        /// for the crippled-support check and the connection, while the configuration passed in is
        /// used to validate the sync. Unlike import, a failed bind throws here.
        /// </summary>
        public void SyncResetUser(IResetUser resetUser, DirectoryCredentials credentials, IIdentityConfiguration configuration) {
            if (resetUser == null) throw new ArgumentNullException("resetUser");
            if (resetUser.Id == Guid.Empty) throw new IdentityOperationException(BeltaTor_Resources.SyncFailedUserNotCreated);
            if (resetUser.Directory == null) throw new ArgumentException(BeltaTor_Resources.NotDirectoryUser, "resetUser");

            var configuration2 = _configSource.Build();

            configuration2.ThrowIfDirectorySupportCrippled();

            ValidatePermissions();


            using (var connection = _connectionFactory.CreateDirectoryConnection(resetUser.Directory, configuration2)) {
                if (connection.Bind(credentials)) {
                    var changes = ExecuteSyncResetUser(connection, configuration, resetUser);

                    // The sync event fires only when at least one attribute actually changed.
                    if(changes)
                        DomainEvents.Raise(new SyncUserEvent(ClaimsPrincipal.Current, resetUser.Directory, resetUser.CopyToUser()));
                } else {
                    throw new IdentityOperationException(string.Format(BeltaTor_Resources.UnableToBindTo, resetUser.Directory.Name));
                }
            }
        }

        /// <summary>
        /// Every check throws before CopyDirectoryUserToResetUser runs, so a failed sync leaves the
        /// reset user untouched. The return value says whether anything was copied.
        /// </summary>
        protected bool ExecuteSyncResetUser(IDirectoryConnection connection, IIdentityConfiguration configuration, IResetUser resetUser) {
            var match = connection.GetUser(resetUser.Info.UniqueDirectoryId);
            if (match == null) throw new IdentityOperationException(string.Format(BeltaTor_Resources.DirectorySyncFailedUnableToLocate, resetUser.UserName, resetUser.Info.UniqueDirectoryId, resetUser.Directory.Name));

            var messages = ValidateSyncUser(resetUser.CopyToUser(), match, configuration);
            if (messages.Any()) throw new IdentityValidationException(messages);

            // A conflict with another reset user stops the sync before anything is copied.
            var conflict = ValidateResetUser(resetUser.Directory, match, resetUser.Id);
            if (conflict != null) throw conflict;
            return CopyDirectoryUserToResetUser(resetUser, match);
        }

        /// <summary>
        /// Deletion is refused while any reset user still references the directory, and this check
        /// runs before the base validation.
        /// </summary>
        protected override void ValidateDelete(IUserDirectory directory, IIdentityConfiguration configuration) {
            using (var scope = new DataScope(RepoSource.Inherit<IUserDirectory>())) {
                if (scope.Repository.Linq<IResetUser>().Any(x => x.Directory == directory)) throw new IdentityOperationException("Attempted to delete directory referenced by reset user(s).");
            }
            base.ValidateDelete(directory,configuration);
        }

        /// <summary>
        /// Fills the new reset user from the directory account, marks its registration as
        /// confirmed, and saves it in its own data scope.
        /// </summary>
        protected ResetUser CreateResetUser(DirectoryUser dirUser, IUserDirectory directory, IIdentityConfiguration config) {
            using (var scope = new DataScope(RepoSource.Inherit<IResetUser>())) {
                var newUser = scope.Repository.New<IResetUser>();

                newUser.Directory = directory;
                newUser.UserName = dirUser.UserName;
                newUser.SetEmail(dirUser.Email,true);
                newUser.SetPhoneNumber(dirUser.Phone,true);
                newUser.DisplayName = dirUser.DisplayName;
                newUser.Info.UniqueDirectoryId = dirUser.UniqueDirectoryId;
                newUser.Info.RegistrationConfirmed = true;

                scope.Repository.Save(newUser);

                return (object) newUser as ResetUser;
            }
        }

        /// <summary>
        /// Returns the first conflict as an exception instead of throwing it, so import can record
        /// it as a failed result while sync throws it. Username is checked before e-mail. Import
        /// passes the default syncedUserId.
        /// </summary>
        protected Exception ValidateResetUser(IUserDirectory directory, DirectoryUser match, Guid syncedUserId = default(Guid)) {
            using (var scope = new DataScope(RepoSource.Inherit<IResetUser>())) {

                // The reset user being synced (syncedUserId) never conflicts with itself.
                var matches = scope.Repository.Linq<IResetUser>().Where(x => x.UserName == match.UserName && x.Id != syncedUserId);

                if (matches.Any()) return new IdentityValidationException("UserName", "A reset user with this username already exists.");

                // The e-mail is compared against existing e-mails.
                matches = scope.Repository.Linq<IResetUser>().Where(x => match.Email != null && x.Email == match.Email && x.Id != syncedUserId);

                // A directory account without an e-mail never produces an e-mail conflict, because
                // the null test is part of the query condition.
                if (matches.Any()) return new IdentityValidationException("Email", "A reset user with this email already exists.");
            }

            return null;
        }

        /// <summary>
        /// Copies directory values onto the reset user and reports whether anything differed.
        /// UserName and UniqueDirectoryId are copied whenever they differ. Display name, e-mail,
        /// phone and additional fields are copied only when the directory supplies a non-null
        /// value, so a missing directory attribute never clears a local one. For example, a null
        /// directory DisplayName leaves a local "Ann" in place and does not count as a change.
        /// </summary>
        private bool CopyDirectoryUserToResetUser(IResetUser user, DirectoryUser dirUser) {
            bool change = false;

            if (user.UserName != dirUser.UserName) {
                user.UserName = dirUser.UserName;
                change = true;
            }

            if (user.Info.UniqueDirectoryId != dirUser.UniqueDirectoryId) {
                user.Info.UniqueDirectoryId = dirUser.UniqueDirectoryId;
                change = true;
            }

            if (dirUser.DisplayName != null && user.DisplayName != dirUser.DisplayName) {
                user.DisplayName = dirUser.DisplayName;
                change = true;
            }

            if (dirUser.Email != null && user.Email != dirUser.Email) {
                user.Email = dirUser.Email;
                change = true;
            }

            if (dirUser.Phone != null && user.Phone != dirUser.Phone) {
                user.Phone = dirUser.Phone;
                change = true;
            }

            if (dirUser.AdditionalFields != null) {
                foreach (var field in dirUser.AdditionalFields) {
                    // Additional fields are matched to reset-user properties by key name and
                    // compared as strings.
                    if (field.Value != null && user.GetPropertyValue<string>(field.Key) != field.Value) {
                        user.SetPropertyValue(field.Key, field.Value);
                        change = true;
                    }
                }
            }

            return change;
        }

    }
}
