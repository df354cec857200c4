using Castle.ActiveRecord;
using Pleasant.Watchers;
using SelviTia.Support;
using System;

namespace BelriZo.Data
{
	/// <summary>
	/// A permission identifier granted to a role. Setting Role also moves this permission between
	/// the old and new role's AssignedPermissions lists.
	/// </summary>
	public abstract class AssignedPermissionBase : ModellerRecordBase, IAssignedPermission, IModellerRecordBase 
	{
		
			
		/// <summary>Gets the name of the <see cref="AssignedPermissionBase.Identifier" /> property.</summary>
		public const string IdentifierProperty = "Identifier";
		
			
		/// <summary>Gets the name of the <see cref="AssignedPermissionBase.Role" /> property.</summary>
		public const string RoleProperty = "Role";
		
		/// <summary>Backing field for the <see cref="AssignedPermissionBase.Identifier" /> property.</summary>
		private string _identifier;
		
		/// <summary>Backing field for the <see cref="AssignedPermissionBase.Role" /> property.</summary>
		private IRole _role;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="AssignedPermissionBase"/> class.
		/// </summary>
		public AssignedPermissionBase()
		{
			PartialClassInitializer.Initialize(typeof(AssignedPermissionBase), this);
		}
		
			
		/// <summary>Gets or sets the Identifier.</summary>
		        [Property(ColumnType="String", Access=PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string Identifier
		{
			get
			{
				return _identifier;
			}
			set
			{
				// No NotNull in the mapping, so the Identifier column accepts null.
				if (_identifier != value)
				{
					_identifier = value;
					NotifyPropertyChanged(IdentifierProperty);
				}
			}
		}
		
			
		/// <summary>Gets or sets the Role.</summary>
		        [BelongsTo(Access=PropertyAccess.FieldCamelcaseUnderscore, Type=typeof(Role), Column="RoleId")]
		public virtual BelriZo.Data.IRole Role
		{
			get
			{
				return _role;
			}
			set
			{
				if (_role != value)
				{
					// The old role is kept before overwriting so it can be detached after _role
					// already points at the new one.
					IRole oldRole = _role;
					_role = value;
					// The Contains checks make each step a no-op when the role's list already
					// matches. A sync started from either side therefore stops after one round
					// instead of bouncing back and forth.
					if (oldRole != null)
					{
						// First take custody out of the old parent if the old parent is still pointing to us
						if (oldRole.AssignedPermissions.Contains(this))
						{
							oldRole.AssignedPermissions.Remove(this);
						}
					}
					if (value != null)
					{
						// Take custody into the new parent if it is not already in custody
						if (value.AssignedPermissions.Contains(this) == false)
						{
							value.AssignedPermissions.Add(this);
						}
					}
					// Raised only after both role lists reflect the change.
					NotifyPropertyChanged(RoleProperty);
				}
			}
		}
		
		/// <summary>
		/// Gets the hash code of this instance. Hash code is equal to the value of the Id of the object, or if its a transient instance, to the default hash code.
		/// </summary>
		/// <returns>A hash code for the current <see cref="T:System.Object"/>.</returns>
		public override int GetHashCode()
		{
			// Overridden alongside Equals and the operators because C# warns when they are
			// overridden apart. The value comes from the base.
			return base.GetHashCode();
		}
	
		/// <summary>
		/// Operator== override
		/// </summary>
		/// <param name="a">Left hand side</param>
		/// <param name="b">Right hand side.</param>
		/// <returns>True if both sides reference the same instance or have equal Id's and same type, false otherwise.</returns>
		public static bool operator==(AssignedPermissionBase a, AssignedPermissionBase b)
		{
			// Both == and Equals go through one helper so the two never disagree.
			return EntityHelper.EntityReferenceEquals(a, b);
		}
		
		/// <summary>
		/// Operator!= override.
		/// </summary>
		/// <param name="a">Left hand side.</param>
		/// <param name="b">Right hand side.</param>
		/// <returns>Negated result of operator ==.</returns>
		public static bool operator!=(AssignedPermissionBase a, AssignedPermissionBase b)
		{
			return !(a == b);
		}
		
		/// <summary>
		/// Determines whether the specified <see cref="object"/> is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="object"/> to compare with this instance.</param>
		/// <returns>False if it's another type or it's not the same instance, true otherwise.</returns>
		public override bool Equals(object obj)
		{
			return EntityHelper.EntityReferenceEquals(this, obj);
		}
		
		/// <summary>
		/// Gets the Role.
		/// </summary>
		/// <value></value>
		Pleasant.Users.IRole Pleasant.Users.IAssignedPermission.Role
		{
			get
			{
				// Explicit implementation for the Pleasant.Users view of this record. The setter
				// casts, so a role that is not a BelriZo.Data.IRole throws InvalidCastException.
				return (Pleasant.Users.IRole)this.Role;
			}
			set
			{
				this.Role = (IRole)value;
			}
		}
	}
}
