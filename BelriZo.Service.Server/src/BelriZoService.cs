/*
 * Implements the service contract for storing secrets in a tree of credential groups. Every
 * operation resolves the caller through Session.CurrentUser and checks access before it changes or
 * returns anything. Initialize must run first: it loads registration and the database, then seeds
 * a master key, the first administrator and a root group when the store is empty. Each write opens
 * its own DataScopeWithTransaction, applies the request through CopyToModel, flushes and then
 * commits, so a fault thrown earlier never reaches Commit. Deletes only set a Deleted flag, and
 * adds can revive a deleted row by its ID. Session and the identity provider turn the call's
 * security context or Basic header into a user name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using BelriZo.Client;
using BelriZo.Client.ServiceModels;
using BelriZo.Service.Contract;
using BelriZo.Service.Contract.Model;
using BelriZo.Data;
using BelriZo.Service.Server.Extensions;
using Pleasant.Services;
using MelveTec;
using Pleasant.Logging;
using Pleasant.Registration;

namespace BelriZo.Service.Server
{
    [ActivateIService]
    public class BelriZoService : IBelriZoService, IService
    {
        static ILog _log = LogManager.GetCurrentClassLogger(); 
        /// <summary>
        /// Shared by every instance. AddCredential treats null, meaning Initialize has not run, the
        /// same as unregistered and applies the trial limit.
        /// </summary>
        static Registration Registration;

        public void Initialize()
        {
            PleasantServiceApplication.Initialize();
            Registration = new Registration("BelriZo", "KeyFile.txt", "<RSAKeyValue><Modulus>z6gSQyf5UkaBjlgitwMZBpfMP5yznGa3MEVUhrGrjqTb0xsX+ResXAaOr2ameS8e6b3xICzwhfEhjEWokv+zlJ7Mo9i55NKhpi04DQIUJsfQERYg/keenKY/ADl7emk9FIVP2WOqnuDESFejpceYKThGGUgAz32E4SpflziVbCBHr+2TpR1xLxw99XbAQDocjBMfJd3o3xb4rb/dvqt1J+LSQmHZ7cNeqei+DbaLCxai5gZirwp+CI4Ta0ZZ6gu5WimKKhDfjmPSOUBczMIpEcbj3vn4arwqyTD93n5FeVfZZiDAwbC0yyHbEyZkc925DlT2lE3cltPuGaDz2x3NQw==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>");
            
            _log.Info("BelriZo Service Start!");

            // Initialized here, ahead of the DataScope below that seeds first-run data.
            BelriZoDatabase.Initialize();

            using (var ds = new DataScope())
            {
                //The first time the program is run, create a master key
                if (ds.Repository.SingleOrDefault<IMasterKey>() == null)
                {
                    Encryption.CreateMasterKey();
                }

                // If no users have been created, create the initial Administrator user.
                if (ds.Repository.Count<IUser>() == 0)
                {
                    UserBase.CreateMasterUser("Administrators", Pleasant.Users.Permissions.List.Concat(Pleasant.Users.Permissions.List));
                }

                if (ds.Repository.Count<ICredentialGroup>() == 0)
                {
                    var rootGroup = ds.Repository.New<ICredentialGroup>();
                    rootGroup.Id = Guid.NewGuid();
                    rootGroup.Name = "Pleasant Password Server";
                    ds.Repository.SaveAndFlush(rootGroup);
                    // Single throws unless exactly one user is named admin, so seeding the root
                    // group relies on such a user existing by this point.
                    IUser adminUser = ds.Repository.Linq<IUser>().Single(u => u.Username == "admin");
                    // The group is saved once to persist it, then admin is added to its Users and
                    // it is saved again so the membership is flushed too.
                    rootGroup.Users.Add( adminUser );
                    ds.Repository.SaveAndFlush(rootGroup);
                }
            }
        }


        public void ShutDown()
        {
            _log.Info("BelriZo Service Shutdown!");
        }

        public Guid AddCredential(SCredential sCredential)
        {
            using (var transaction = new DataScopeWithTransaction())
            {
                // Rejected inside the transaction before any query, so Guid.Empty never reaches
                // the group lookup.
                if (sCredential.GroupId == Guid.Empty)
                    throw new FaultException<InvalidArgumentFault>(new InvalidArgumentFault("Please specify a valid group id"));

                // Check if we are running in trial mode, if so we limit the amount of credentials.
                if (Registration == null || !Registration.IsRegistered())
                {
                    // A credential counts toward the trial limit only if it is not deleted and
                    // neither its group nor any ancestor of that group is deleted. Deleting a
                    // group therefore frees the slots of all secrets below it.
                    var isGroupDeleted = new Dictionary<ICredentialGroup, bool>();
                    MakeIsGroupDeletedDictionary(CredentialGroup.GetRootGroup(transaction.Repository), ref isGroupDeleted, false);
                    // The Deleted and null-group filters run in the query; the dictionary lookup
                    // runs in memory after ToList.
                    var credentialsCount = transaction.Repository.Linq<ICredential>().Where(cr => cr.Deleted == false && cr.CredentialGroup != null).ToList().Where( cr => isGroupDeleted[cr.CredentialGroup] == false ).Count();
                    // Deny access if the total amount of credentials is 20
                    if (credentialsCount >= 20)
                        throw new FaultException<AccessDeniedFault>(new AccessDeniedFault("Access denied. User has reached the 20 secret limit in trial mode. Please register to remove this limit."));
                }

                var user = Session.CurrentUser;
                var group = transaction.Repository.SingleOrDefault<ICredentialGroup>(sCredential.GroupId);
                // Adding a secret needs access on the target group; the new credential itself has
                // no access list yet.
                if (group.UserHasAccess(user) == false)
                    throw new FaultException<AccessDeniedFault>(new AccessDeniedFault("Access denied. User has no permission on parent group to create a secret on it."));

                // A fresh entity is created up front; the revive branch below replaces it with the
                // stored deleted one.
                var credential = transaction.Repository.New<ICredential>();

                // If ID is set as empty, then it's a new credential.
                if (sCredential.Id == Guid.Empty)
                {
                    credential.Id = Guid.NewGuid();
                }
                else
                {
                    // Check if this ID exists in the DB
                    if (transaction.Repository.Linq<ICredential>().Count(g => g.Id == sCredential.Id && g.Deleted == true) > 0)
                    {
                        // Use this selected deleted credential to revive.
                        credential = transaction.Repository.Single<ICredential>(sCredential.Id);
                        // An ID that matches a deleted credential revives that row: Deleted is
                        // reset and Clear runs before CopyToModel refills it from the request.
                        credential.Deleted = false;
                        credential.Clear();
                    }
                    else
                    {
                        // Otherwise the caller-chosen ID is kept for the new row.
                        credential.Id = sCredential.Id;
                    }
                }
                
                // Runs after the ID is settled, so the request's fields overwrite the new or
                // revived entity.
                sCredential.CopyToModel(credential);

                transaction.Repository.SaveAndFlush(credential);

                transaction.Commit();

                // This is a new GUID when the request sent Guid.Empty, else the request's own ID.
                return credential.Id;
            }
        }

        /// <summary>
        /// Walks the group tree depth-first and records, for each group, whether it or any ancestor
        /// is deleted. The flag only switches on going down: if A is deleted and its child B is
        /// not, B is stored as true, and B's children inherit true as well. The dictionary is
        /// filled in place, and a group reached twice keeps the last value written.
        /// </summary>
        private void MakeIsGroupDeletedDictionary(ICredentialGroup group, ref Dictionary<ICredentialGroup, bool> isGroupDeleted, bool isDeleted)
        {
            var isThisGroupDeleted = isDeleted || group.Deleted;
            isGroupDeleted[group] = isThisGroupDeleted;
            foreach (var child in group.Children)
            {
                MakeIsGroupDeletedDictionary(child, ref isGroupDeleted, isThisGroupDeleted);
            }
        }

        public void DeleteCredential(Guid credentialId)
        {
            using (var transaction = new DataScopeWithTransaction())
            {
                var credential = transaction.Repository.Single<ICredential>(credentialId);

                var user = Session.CurrentUser;
                if (credential.UserHasAccess(user) == false)
                    throw new FaultException<AccessDeniedFault>(new AccessDeniedFault("Access denied. User does not have permission on this secret thus cannot delete it."));

                // A soft delete: the row stays and only the flag changes, which is what lets
                // AddCredential revive it by ID later.
                credential.Deleted = true;

                transaction.Repository.SaveAndFlush(credential);
                transaction.Commit();
            }
        }

        public void UpdateCredential(SCredential sCredential)
        {
            using (var transaction = new DataScopeWithTransaction())
            {
                var credential = transaction.Repository.Single<ICredential>(sCredential.Id);

                var user = Session.CurrentUser;
                if (credential.UserHasAccess(user) == false)
                    throw new FaultException<AccessDeniedFault>(new AccessDeniedFault("Access denied. User does not have permission on this secret therefore cannot update it."));

                // Captured before CopyToModel, because only the before and after values together
                // show whether the request moves the secret.
                var groupBefore = credential.CredentialGroup;

                sCredential.CopyToModel(credential);

                // A move also needs access on the target group. Staying in the same group, or
                // ending up with no group, skips this check.
                if (credential.CredentialGroup != groupBefore && credential.CredentialGroup != null
                    && credential.CredentialGroup.UserHasAccess(user) == false)
                    throw new FaultException<AccessDeniedFault>(new AccessDeniedFault("Access denied. User does not have permission on the target group to move this secret into it."));

                // Stamped only after every access check has passed.
                credential.Modified = DateTimeOffset.Now;

                transaction.Repository.SaveAndFlush(credential);
                transaction.Commit();
            }
        }

        public Guid AddCredentialGroup(SCredentialGroup sCredentialGroup)
        {
            using (var transaction = new DataScopeWithTransaction())
            {
                if (sCredentialGroup.ParentId == Guid.Empty)
                    throw new FaultException<InvalidArgumentFault>(new InvalidArgumentFault("Please specify a parent ID"));

                var parent = transaction.Repository.SingleOrDefault<ICredentialGroup>(sCredentialGroup.ParentId);
                // Creating a group needs access on its parent, not on the new group.
                if (parent.UserHasAccess(Session.CurrentUser) == false)
                    throw new FaultException<AccessDeniedFault>(new AccessDeniedFault("Access denied. User does not have permission to create a secret group here."));

                var group = transaction.Repository.New<ICredentialGroup>();

                // If ID is set as empty, then it's a new group.
                if (sCredentialGroup.Id == Guid.Empty)
                {
                    group.Id = Guid.NewGuid();
                }
                else
                {
                    // Check if this ID exists in the DB
                    if (transaction.Repository.Linq<ICredentialGroup>().Count(g => g.Id == sCredentialGroup.Id && g.Deleted == true) > 0)
                    {
                        // Use this selected deleted group to revive.
                        group = transaction.Repository.Single<ICredentialGroup>(sCredentialGroup.Id);
                        // The same revive rule as for credentials: a deleted group with this ID is
                        // reused, reset and cleared before the request is copied in.
                        group.Deleted = false;
                        group.Clear();
                    }
                    else
                    {
                        group.Id = sCredentialGroup.Id;
                    }
                }
                
                sCredentialGroup.CopyToModel(group);

                transaction.Repository.SaveAndFlush(group);

                transaction.Commit();

                return group.Id;
            }
        }

        public void DeleteCredentialGroup(Guid credentialGroupId)
        {
            using (var transaction = new DataScopeWithTransaction())
            {
                var group = transaction.Repository.Single<ICredentialGroup>(credentialGroupId);

                // Checked before the parent access test, which reads group.Parent.
                if (group.IsRoot)
                    throw new FaultException<InvalidArgumentFault>(new InvalidArgumentFault("Cannot delete root group"));

                if (group.Parent.UserHasAccess(Session.CurrentUser) == false)
                    throw new FaultException<AccessDeniedFault>(new AccessDeniedFault("Access denied. User does not have permission on this group's parent to delete this group."));

                // Only this group is flagged. Child groups and credentials keep their own flags,
                // but AddCredential's trial count treats them as deleted through
                // MakeIsGroupDeletedDictionary.
                group.Deleted = true;

                transaction.Repository.SaveAndFlush(group);
                transaction.Commit();
            }
        }

        public void UpdateCredentialGroup(SCredentialGroup sCredentialGroup)
        {
            using (var transaction = new DataScopeWithTransaction())
            {
                var group = transaction.Repository.Single<ICredentialGroup>(sCredentialGroup.Id);

                // A non-root group needs access on both its current parent and itself; the root is
                // checked only against itself.
                if (group.IsRoot == false && group.Parent.UserHasAccess(Session.CurrentUser) == false)
                    throw new FaultException<AccessDeniedFault>(new AccessDeniedFault("Access denied. User does not have permission on this group's parent to update this group."));

                if (group.UserHasAccess(Session.CurrentUser) == false)
                    throw new FaultException<AccessDeniedFault>(new AccessDeniedFault("Access denied. User does not have permission on this group to update it."));

                // Snapshots taken before CopyToModel so the checks below can tell whether the
                // request changed the root status or the parent.
                var isRootBefore = group.IsRoot;
                var parentBefore = group.Parent;

                sCredentialGroup.CopyToModel(group);

                // Any change of IsRoot is refused, whether it promotes a group to root or demotes
                // the root.
                if (group.IsRoot != isRootBefore)
                    throw new FaultException<InvalidArgumentFault>(new InvalidArgumentFault("Cannot move root group"));

                // A move needs access on the new parent as well.
                if (group.Parent != parentBefore && group.Parent != null
                    && group.Parent.UserHasAccess(Session.CurrentUser) == false)
                    throw new FaultException<AccessDeniedFault>(new AccessDeniedFault("Access denied. User does not have permission on the target parent group to move this group into it."));

                transaction.Repository.SaveAndFlush(group);
                transaction.Commit();
            }
        }

        public SCredentialGroup GetDatabaseHierarchy()
        {
            using (var transaction = new DataScopeWithTransaction())
            {
                var currentUser = Session.CurrentUser;
                // Converts from the root down, asking for both child groups and child credentials
                // and passing the current user to the conversion.
                var serverModelCredentialGroup = CredentialGroup.GetRootGroup(transaction.Repository).ToServiceContractModel(
                                    currentUser, RetrieveGroupFlags.ChildGroups | RetrieveGroupFlags.ChildCredentials);
                return serverModelCredentialGroup;
            }
        }

        public string GetPassword(Guid credentialId)
        {
            using (var transaction = new DataScopeWithTransaction())
            {
                var credential = transaction.Repository.Single<ICredential>(credentialId);

                if (credential.UserHasAccess(Session.CurrentUser) == false)
                    throw new FaultException<AccessDeniedFault>(new AccessDeniedFault("Access denied. User does not have permission on this secret."));

                // Returns the secret in plain text, so the access check above is the only gate in
                // this method.
                return credential.PlainTextPassword;
            }
        }

        public bool ChangeLoginPasssword(ChangePasswordArguments args)
        {
            using (var transaction = new DataScopeWithTransaction())
            {
                var user = Session.CurrentUser;
                // The old password must match before the new one is set. A mismatch faults with a
                // message that does not say which part was wrong.
                if (user.CheckPassword(args.OldPassword) == false)
                    throw new FaultException("Invalid Username or Password");

                user.SetPassword(args.NewPassword);
                transaction.Repository.SaveAndFlush(user);
                transaction.Commit();

                // Every success returns true; failure is reported by a fault, not by false.
                return true;
            }
        }
    }

    public class Session
    {
        /// <summary>
        /// Static and settable, so one provider serves every call in the process, and replacing it
        /// changes how every CurrentUser lookup gets the name.
        /// </summary>
        public static IPrimaryIdentityProvider PrimaryIdentityProvider
        {
            get { return _primaryIdentityProvider; }
            set { _primaryIdentityProvider = value; }
        }

        private static IPrimaryIdentityProvider _primaryIdentityProvider = new ServiceSecurityContextPrimaryIdentityProvider();

        /// <summary>
        /// Each read opens its own DataScope and queries by the provider's user name, so the
        /// methods above read it into a local once rather than repeating the lookup. Single throws
        /// if no user, or more than one, has that name.
        /// </summary>
        public static IUser CurrentUser
        {
            get
            {
                IUser user;
                using (var ds = new DataScope())
                {
                    user = ds.Repository.Linq<IUser>().Single(u => u.Username == PrimaryIdentityProvider.Username);
                }
                return user;
            }
        }
    }

    public class ServiceSecurityContextPrimaryIdentityProvider : IPrimaryIdentityProvider
    {
        public string Username
        {
            get
            {
                // Mono's WCF checks HTTP Basic credentials with the configured validator but never sets the security
                // context; there the caller is the user the request's Basic credentials name.
                if (System.ServiceModel.ServiceSecurityContext.Current == null)
                    return BasicAuthenticationUsername();
                // Otherwise the name is the one the security context's primary identity holds.
                return System.ServiceModel.ServiceSecurityContext.Current.PrimaryIdentity.Name;
            }
        }

        /// <summary>
        /// Reads the Authorization header of the current HTTP request, drops the Basic prefix,
        /// base64-decodes the rest as UTF-8 and keeps the text before the first colon. A decoded
        /// value of alice:secret returns alice; colons inside the password do not affect the
        /// result.
        /// </summary>
        private static string BasicAuthenticationUsername()
        {
            var request = (HttpRequestMessageProperty)OperationContext.Current.IncomingMessageProperties[HttpRequestMessageProperty.Name];
            var credentials = Encoding.UTF8.GetString(Convert.FromBase64String(request.Headers[HttpRequestHeader.Authorization].Substring("Basic ".Length)));
            return credentials.Substring(0, credentials.IndexOf(':'));
        }

        
    }

    /// <summary>
    /// Session depends only on this to get the caller's name, whatever source the implementation
    /// uses.
    /// </summary>
    public interface IPrimaryIdentityProvider
    {
        string Username { get; }
    }
}
