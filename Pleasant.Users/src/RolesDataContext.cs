/*
 * Exposes editable roles and the permissions offered for them, keeping a PermissionSetupScope open
 * until Dispose.
 */
using MelveTec;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Linq;
using SelviTia.Support;

namespace Pleasant.Users
{
    public class RolesDataContext : DataContextBase
    {
        public IEnumerable<IPermission> Permissions { get; private set; }

        private PermissionSetupScope _PermissionSetupScope;

        public RolesDataContext(IEnumerable<IPermission> permissions)
        {
            // Throws while another PermissionSetupScope is open.
            _PermissionSetupScope = new PermissionSetupScope(permissions);
            // Deferred query: duplicates are dropped by the permissions' Equals.
            this.Permissions = permissions.Distinct().OrderBy(p => p.Name);
        }

        public IList<IRole> DirectRoles
        {
            get
            {
                return base.EditList(()=>DirectRoles);
            }
        }

        public override void Dispose()
        {
            // Closes the static scope so another can open.
            _PermissionSetupScope.Dispose();
            base.Dispose();
        }
    }
}
