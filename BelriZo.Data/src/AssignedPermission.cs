/*
 * Empty ActiveRecord type, mapped with lazy loading, whose members all come from
 * AssignedPermissionBase.
 */
using System;
using SelviTia.Support;
using Castle.ActiveRecord;
using Pleasant.Users;

namespace BelriZo.Data
{
    [ActiveRecord(Lazy = true)]
	public class AssignedPermission : AssignedPermissionBase
	{
	}
}
