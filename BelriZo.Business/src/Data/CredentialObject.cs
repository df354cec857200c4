/*
 * Refines two persisted properties of the concrete credential record: blocking inheritance
 * triggers recalculation of blocking ancestors here and on a group's children, and renaming
 * rejects slashes.
 */
using System;
using System.Linq;
using Castle.ActiveRecord;
using Pleasant.Extensions;
using Pleasant.Web;
using SelviTia.Support;
using SelviTia.Support.UserTypes;
using SelviTia.Support.Wpf;

namespace BelriZo.Business.Data
{
	[ActiveRecord(Lazy=true, DiscriminatorColumn = "Class", DiscriminatorType = "String", DiscriminatorValue = "CredentialObject")]
	public class CredentialObject : CredentialObjectBase
	{
		public override bool PermissionInheritanceBlocked
		{
			get { return base.PermissionInheritanceBlocked; }
			set
			{
				base.PermissionInheritanceBlocked = value;
				// Recalculation runs even when the value did not change, because only the base
				// setter skips unchanged values.
				RecalculateBlockingAncestors();

				if (this is ICredentialGroup)
				{
					foreach (ICredentialGroup descendant in (this as ICredentialGroup).Children)
					{
						descendant.RecalculateBlockingAncestors();
					}
				}

			}
		}

		public override string Name
		{
			get { return base.Name; }
			set 
			{
				// Unchanged names return early, before the slash check.
				if (value == Name)
				{
					return;
				}

				if (value.Contains("/"))
				{
					throw new BLFaultExceptionConditionValidationFailure("Cannot Use \"/\" character in Name");
				}
				base.Name = value;
			}
		}
	}
}
