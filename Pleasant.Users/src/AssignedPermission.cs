/*
 * Concrete lazily loaded ActiveRecord type for assigned permissions, adding nothing to its base.
 */
using System;
using Castle.ActiveRecord;
using System.Linq.Expressions;
using MelveTec;

namespace Pleasant.Users
{
    [ActiveRecord(Lazy = true)]
    public class AssignedPermission : AssignedPermissionBase
    {
        public AssignedPermission()
        {
        }
    }
}
