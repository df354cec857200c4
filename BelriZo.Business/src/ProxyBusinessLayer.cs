/*
 * Reads and writes proxy-related data, opening a new DataScope for each call, and defines
 * Placeholder, the username and password pair shown in place of real credentials. The root
 * certificate is kept as a single row: CreateRootCertificate refuses to add a second one, and
 * ReadRootCertificate returns null when none exists. ReadPlaceholder fills each placeholder field
 * from the credential itself or from the nearest credential group above it. SplitUserNameAndCred
 * breaks a colon-joined login string into a user name and a credential ID.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using BelriZo.Business.Data;
using Pleasant.Core;
using MelveTec;

namespace BelriZo.Business
{
    /// <summary>
    /// Proxy placeholder - username and password to display in the system
    /// instead of passing the actual credentials to the user.
    /// </summary>
    public class Placeholder
    {
        public Placeholder(string username, string password)
        {
            Username = username;
            Password = password;
        }

        public string Username { get; private set; }

        public string Password { get; private set; }

        public override bool Equals(object obj)
        {
            return Op.Equals<Placeholder, string, string>(this, obj, p => p.Username, p => p.Password);
        }

        public override int GetHashCode()
        {
            // A null username or password is passed as an empty string.
            return Op.GetHashCode(Username ?? "", Password ?? "");
        }
    }

    public class ProxyBusinessLayer : IProxyBusinessLayer
    {

        public Guid CreateRootCertificate(ProxyRootCertificate sourceRootCertificate)
        {
            using (var dc = new DataScope())
            {
                // Only one root certificate may exist. Any existing row makes this throw
                // BLFaultExceptionInvalidArgument before anything is written.
                if (dc.Repository.Linq<IProxyRootCertificate>().Any())
                {
                    throw new BLFaultExceptionInvalidArgument("Cannot add root certificate.  One already exists.");
                }

                var dest = dc.Repository.New<IProxyRootCertificate>();
                // A null Certificate or Key on the source leaves that field on the new model as
                // New created it.
                sourceRootCertificate.CopyToDataModel(dest);

                dc.Repository.CreateAndFlush(dest);
                // Id is read from the model after CreateAndFlush has created the row.
                return dest.Id;
            }
        }

        public ProxyRootCertificate ReadRootCertificate()
        {
            using (var dc = new DataScope())
            {
                // SingleOrDefault yields null when the table is empty, and that null is passed on
                // as the result.
                var root = dc.Repository.Linq<IProxyRootCertificate>().SingleOrDefault();
                return root == null ? null : ProxyRootCertificate.FromDataModel(root);
            }
        }


        /// <summary>
        /// Gets the ID of the root credential group
        /// </summary>
        public Guid ReadRootId()
        {
            using (var dc = new DataScope())
            {
                // Single requires exactly one group with no parent; if there are none, or several,
                // it throws.
                return dc.Repository.Linq<ICredentialGroup>().Single(g => g.Parent == null).Id;
            }
        }

        /// <summary>
        /// Gets a list of all post URLs and their credential IDs.
        /// </summary>
        /// <returns></returns>
        public IList<UrlValue> ReadAllPostUrls()
        {
            IList<UrlValue> urls;
            using (var dc = new DataScope())
            {
                // ToList runs the query while the scope is still open. Returning the deferred
                // query instead would enumerate it only after the DataScope had been disposed.
                urls = dc.Repository.Linq<IProxyPostUrl>().Select(m => new UrlValue(m.Credential.Id, m.Url)).ToList();
            }
            return urls;
        }

        public IList<UrlValue> ReadAllRedirectUrls()
        {
            IList<UrlValue> urls;
            using (var dc = new DataScope())
            {
                urls = dc.Repository.Linq<IProxyRedirectUrl>().Select(m => new UrlValue(m.Credential.Id, m.Url)).ToList();
            }
            return urls;
        }

        public Placeholder ReadPlaceholder(Guid credentialId)
        {
            ICredentialGroup group = null;

            using (var dc = new DataScope())
            {
                var credential = dc.Repository.Single<ICredential>(credentialId);

                var username = credential.ProxyPlaceholderUsername;
                var password = credential.ProxyPlaceholderPassword;

                // go up the tree until the placeholder is found
                while (username == null || password == null)
                {
                    // The first pass reads the credential's own group, and each later pass moves
                    // to the parent of the previous group. Example: if a credential has a username
                    // but no password, and its group has no password but that group's parent does,
                    // the result is the credential's username with the parent's password.
                    group = group == null ? credential.CredentialGroup : group.Parent;
                    // ?? keeps a value once it has been found, so for each field the nearest level
                    // that sets it wins.
                    username = username ?? group.ProxyPlaceholderUsername;
                    password = password ?? group.ProxyPlaceholderPassword;
                }

                // create the object
                return new Placeholder(username, password);
            }
        }

        /// <summary>
        /// Splits username and credential ID.
        /// 
        /// If no credential ID is specified, will be an empty string.
        /// </summary>
        /// <param name="userNameAndCred">Username and credential, separated by a colon</param>
        /// <param name="userName">Username</param>
        /// <param name="credId">Credential ID</param>
        public static void SplitUserNameAndCred(string userNameAndCred, out string userName, out string credId)
        {
            if (string.IsNullOrEmpty(userNameAndCred))
            {
                // Null or empty input throws, but a whitespace-only string does not.
                throw new BLFaultExceptionInvalidArgument("Username must be set.");
            }

            // Example: "user:abc" gives userName "user" and credId "abc"; "user" gives credId "";
            // "a:b:c" gives "a" and "b", and "c" is dropped.
            var split = userNameAndCred.Split(':');
            userName = split[0];
            credId = "";
            if (split.Length > 1)
            {
                credId = split[1];
            }

        }
        

    }
}
