/*
 * Concrete lazily loaded ActiveRecord role type, adding nothing to RoleBase.
 */
using System;
using Castle.ActiveRecord;

namespace Pleasant.Users
{
    [ActiveRecord(Lazy = true)]
    public class Role : RoleBase
    {
        public Role()
        {
        }
    }
}
