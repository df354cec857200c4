/*
 * Adds unmapped behaviour to the credential: a string view of the stored Password bytes,
 * permission inheritance from the owning group, the users that have access rows for this entry,
 * the proxy URL lists, and a slash-separated location path built by walking up the group tree.
 */
using System.Collections.Generic;
using Pleasant.Security;
using SelviTia.Support;
using System.Linq;
using System.Text;
using SelviTia.Support.Wpf;

namespace BelriZo.Business.Data
{
    public abstract partial class CredentialBase
    {
        public virtual string PlainTextPassword
        {
            get
            {
                // An entry saved without a password (a null one means "unchanged") has none to deobfuscate.
                return Password == null ? null : Obfuscation.DeobfuscateToString(Password);
            }
            set
            {
                Password = Obfuscation.ObfuscateToBytes(value);
            }
        }

        public override bool UserCanSeeCredObject(IUser user)
        {
            var userAccess = UserAccess(user);
            return userAccess.ViewEntryNames;
        }

        protected override IPermissionSet ParentAccess(IRole role)
        {
            // With inheritance blocked, an empty PermissionSet is returned, so the group
            // contributes no rights for the role. Otherwise the group's own access for the role is
            // used.
            if (PermissionInheritanceBlocked) return new PermissionSet();
            return CredentialGroup.RoleAccess(role);
        }

        protected override IPermissionSet ParentAccess(IUser user)
        {
            if (PermissionInheritanceBlocked) return new PermissionSet();
            return CredentialGroup.UserAccess(user);
        }

        public virtual List<IUser> Users
        {
            get
            {
                // Only rows whose CredentialObject has this entry's Id are kept, and each row
                // gives one user. A user with several matching rows therefore appears several
                // times.
                var rows = AccessRows.Where(row => row.CredentialObject.Id == Id);
                return rows.Select(row => row.User).ToList();
            }
        }

        /// <summary>
        /// Gets the URLs used for proxying this credential.
        /// </summary>
        public virtual CredentialUrls ProxyCredentialUrls
        {
            get
            {
                return new CredentialUrls(
                    ProxyPostUrls.Select(m => m.Url).ToList(),
                    ProxyRedirectUrls.Select(m => m.Url).ToList()
                    );
            }
        }

        public virtual string Path
        {
            get
            {
                // Group names are prepended while walking up to the root, and the root's name goes
                // in without a leading slash. For Root > A > B the string grows "/" → "/B/" →
                // "/A/B/" → "Root/A/B/". With no group the path is "", so FullPath is just Name.
                var p = new StringBuilder("/");
                var current = CredentialGroup;
                if(current == null) return "";
                while(current.Parent != null)
                {
                    p.Insert(0, current.Name);
                    p.Insert(0, "/");
                    current = current.Parent;
                }

                p.Insert(0, current.Name);
                return p.ToString();
            }
        }

        public override string FullPath
        {
            get
            {
                return Path + Name;
            }
        }
    }
}
