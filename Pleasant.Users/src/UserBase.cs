/*
 * Abstract persisted user record with username, full name and password hash as string columns, and
 * direct roles mapped many-to-many through the UserRole table. Adding or removing a direct role
 * also updates that role's Users list, so both sides stay in step. The static helpers each open
 * their own DataScope. They seed an admin user, optionally with a role holding given permissions,
 * look a user up by credentials, or test whether any user exists. Permission checks walk the
 * direct roles together with their child roles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Criterion;
using Castle.ActiveRecord;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using Pleasant.Extensions;
using MelveTec;
using Pleasant.Security;

namespace Pleasant.Users
{
	public abstract class UserBase : ModellerRecordBase, IUser
	{
		public const string FullNameProperty = "FullName";
		public const string PasswordProperty = "Password";
		public const string UsernameProperty = "Username";
		public const string DirectRolesProperty = "DirectRoles";
		
		private string _fullName;
		private string _password;
		private string _username;
		/// <summary>
		/// Wraps an ObservableList. Its item events drive the back-reference handlers below.
		/// </summary>
		private AutomaticObservableCollection<IRole> _directRoles;
		
		public UserBase() : base()
		{
			// The handlers are attached once per instance, so every later Add or Remove on
			// DirectRoles reaches Role.Users.
			_directRoles = new AutomaticObservableCollection<IRole>(new ObservableList<IRole>());
			_directRoles.ItemAdded += DirectRolesItemAdded;
			_directRoles.ItemRemoved += DirectRolesItemRemoved;

			PartialClassInitializer.Initialize(typeof(UserBase), this);
		}
		
		[Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string FullName
		{
			get { return _fullName; }
			set
			{
				// Assigning the same value raises no change notification.
				if(_fullName != value)
				{
					_fullName = value;
					NotifyPropertyChanged(FullNameProperty);
				}
			}
		}
		
		[Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string Password
		{
			get { return _password; }
			set
			{
				if(_password != value)
				{
					_password = value;
					NotifyPropertyChanged(PasswordProperty);
				}
			}
		}
		
		[Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string Username
		{
			get { return _username; }
			set
			{
				if(_username != value)
				{
					_username = value;
					NotifyPropertyChanged(UsernameProperty);
				}
			}
		}

		/// <summary>
		/// Swaps the list inside the wrapper rather than the wrapper itself, so the event
		/// subscriptions made in the constructor survive.
		/// </summary>
		private IObservableList<IRole> DirectRolesInternal
		{
			get { return _directRoles.List; } 
			set { _directRoles.List = value; }
		}
		
		[CollectionID(CollectionIDType.GuidComb, "Id", "Guid")]
		[HasAndBelongsToMany(typeof(Role),
			CustomAccess = "Pleasant.Users.UsersModelInternalPropertyAccessor, Pleasant.Users",
			ColumnRef = "RoleId",
			ColumnKey = "UserId",
			Lazy = true,
			OptimisticLock = false,
			RelationType = RelationType.IdBag,
			CollectionType = typeof(ObservableIdentifierBagType<IRole>),
			Table = "UserRole")]
		public virtual IObservableList<IRole> DirectRoles
		{
			get { return _directRoles; }
		}

		void DirectRolesItemAdded(IRole item)
		{
			// The Contains check keeps the user from being listed twice on the role.
			if(!item.Users.Contains(this as User))
			{
				item.Users.Add(this as User);
			}
		}
		void DirectRolesItemRemoved(IRole item)
		{
			if(item.Users.Contains(this as User))
			{
				item.Users.Remove(this as User);
			}
		}

		public override bool Equals(object obj)
		{
			return EntityHelper.EntityReferenceEquals(this, obj);
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		public static bool operator == (UserBase a, UserBase b)
		{
			return EntityHelper.EntityReferenceEquals(a, b);
		}
		public static bool operator != (UserBase a, UserBase b)
		{
			return !(a == b);
		}
			
		public static void CreateMasterUser()
		{
			using (var scope = new DataScope())
			{
				var user = scope.Repository.New<IUser>();
				user.Username = "admin";
				user.FullName = "Administrator";
				user.Password = PasswordEncryptor.CreatePasswordHash("admin");
				scope.Repository.CreateAndFlush(user);
			}
		}
		/// <summary>
		/// Always creates the admin user first. The role is made only when a name and at least one
		/// permission are given.
		/// </summary>
		public static void CreateMasterUser(string initialRoleName, IEnumerable<IPermission> initialRolePermissions)
		{
			CreateMasterUser();
			if(initialRoleName != null && initialRolePermissions != null && initialRolePermissions.Any())
			{
				using(var scope = new DataScope())
				{
					var role = scope.Repository.New<IRole>();
					role.Name = initialRoleName;
					IAssignedPermission assignedPermission;
					foreach(var permission in initialRolePermissions)
					{
						assignedPermission = scope.Repository.New<IAssignedPermission>();
						assignedPermission.Identifier = permission.Identifier;
						role.AssignedPermissions.Add(assignedPermission);
					}
					scope.Repository.Save(role);
					
					// The admin is looked up again by username because it was flushed in the
					// separate scope of CreateMasterUser.
					var adminUser = scope.Repository.Criteria<IUser>(
						Restrictions.Eq(UsernameProperty, "admin")
					).SingleOrDefault<IUser>();
					adminUser.DirectRoles.Add(role);
					scope.Repository.SaveAndFlush(adminUser);
				}
			}
		}
		
		public static IUser FindOne(string username, string password)
		{
			using (var scope = new DataScope())
			{
				// The username match ignores case, but the password is checked against the stored
				// hash. A missing user and a wrong password both return null.
				var user = scope.Repository.Criteria<IUser>(
					Restrictions.Eq(UsernameProperty, username).IgnoreCase()
				).SingleOrDefault<IUser>();
				if(user == null)
				{
					return null;
				}
				else if(!PasswordEncryptor.CheckPassword(password, user.Password))
				{
					return null;
				}
				else
				{
					return user;
				}
			}
		}
		
		public static bool AnyUsersExist()
		{
			using(var scope = new DataScope())
			{
				return scope.Repository.Linq<IUser>().Any();
			}
		}

		public virtual IEnumerable<IRole> Roles
		{
			// Includes the direct roles and, recursively, their child roles.
			get { return DirectRoles.SelectManyRecursiveCyclic(r => r.ChildRoles); }
		}
	
		public virtual bool HasPermission(IPermission permission)
		{
			return HasPermission(permission.Identifier);
		}
		public virtual bool HasPermission(string permissionIdentifier)
		{
			// True if any reachable role has an assigned permission whose identifier equals the
			// given one exactly.
			return Roles.Any(
				r => r.AssignedPermissions.Any(
					ap => ap.Identifier == permissionIdentifier
				)
			);
		}
		
		public virtual void SetPassword(string password)
		{
			// Only the hash is stored, and CheckPassword compares plain input against it.
			Password = PasswordEncryptor.CreatePasswordHash(password);
		}
		
		public virtual bool CheckPassword(string password)
		{
			return PasswordEncryptor.CheckPassword(password, Password);
		}
	}
}
