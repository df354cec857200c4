/*
 * Persisted credential folder that forms a tree through Parent and Children, holds Credentials,
 * lists the credential hosts it owns and may be privately owned by a user. Each of the three
 * collections wraps an observable list. Its add and remove events write or clear the
 * back-reference on the child, so the child side stays in step; the Inverse mappings make that
 * side write the foreign key. Visibility and inherited permissions look at Parent, and FullPath
 * walks the same Parent chain to build a slash-separated path.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Pleasant;
using Pleasant.VirtualFileSystem;
using MelveTec;
using BeltaTor.Model;
using Pleasant.Security;
using Pleasant.Processing;
using Pleasant.Templating;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using Castle.ActiveRecord;
using NHibernate;
using NHibernate.Criterion;
using System.Text;

namespace BelriZo.Business.Data
{
	public abstract partial class CredentialGroupBase: CredentialObject, ICredentialGroup
	{
		/// <summary>
		/// Readonly wrapper around the Credentials bag; its ItemAdded and ItemRemoved events drive
		/// the back-reference handlers below.
		/// </summary>
		readonly AutomaticObservableCollection<ICredential> _Credentials;
		readonly AutomaticObservableCollection<ICredentialGroup> _Children;
		readonly AutomaticObservableCollection<ICredentialHost> _AllowedCredentialHosts;
		ICredentialGroup _Parent;
		IUser _Owner;
		public const string CredentialsProperty = "Credentials";
		public const string ChildrenProperty = "Children";
		public const string AllowedCredentialHostsProperty = "AllowedCredentialHosts";
		public const string ParentProperty = "Parent";
		public const string OwnerProperty = "Owner";
		public CredentialGroupBase()
		{
			_Credentials = new AutomaticObservableCollection<ICredential>(new ObservableList<ICredential>());
			_Credentials.ItemAdded += CredentialsItemAdded;
			_Credentials.ItemRemoved += CredentialsItemRemoved;
			_Children = new AutomaticObservableCollection<ICredentialGroup>(new ObservableList<ICredentialGroup>());
			_Children.ItemAdded += ChildrenItemAdded;
			_Children.ItemRemoved += ChildrenItemRemoved;
			_AllowedCredentialHosts = new AutomaticObservableCollection<ICredentialHost>(new ObservableList<ICredentialHost>());
			_AllowedCredentialHosts.ItemAdded += AllowedCredentialHostsItemAdded;
			_AllowedCredentialHosts.ItemRemoved += AllowedCredentialHostsItemRemoved;
			// Runs after the three collections and their handlers exist, so initialization in
			// other parts of this partial class finds them ready.
			PartialClassInitializer<CredentialGroupBase>.Initialize(this);
		}

		/// <summary>
		/// The readonly wrapper, and so the handlers attached to it, is never replaced; this setter
		/// swaps only the list inside it, and the mapping reaches it through the custom accessor it
		/// names.
		/// </summary>
		IObservableList<ICredential> CredentialsInternal
		{
			get { return _Credentials.List; }
			set { _Credentials.List = value; }
		}
		/// <summary>
		/// Inverse = true makes the Credential side's CredentialGroup reference write the
		/// CredentialGroupId column, which is why CredentialsItemAdded sets it; Lazy defers loading
		/// the bag until first use.
		/// </summary>
		[HasMany(typeof(Credential), ColumnKey = "CredentialGroupId", RelationType = RelationType.Bag, Inverse = true, Lazy = true, OptimisticLock = false, CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", CollectionType = typeof(ObservableBagType<ICredential>))]
		public virtual IObservableList<ICredential> Credentials
		{
			get { return _Credentials; }
		}
		IObservableList<ICredentialGroup> ChildrenInternal
		{
			get { return _Children.List; }
			set { _Children.List = value; }
		}
		[HasMany(typeof(CredentialGroup), ColumnKey = "ParentId", RelationType = RelationType.Bag, Inverse = true, Lazy = true, OptimisticLock = false, CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", CollectionType = typeof(ObservableBagType<ICredentialGroup>))]
		public virtual IObservableList<ICredentialGroup> Children
		{
			get { return _Children; }
		}
		IObservableList<ICredentialHost> AllowedCredentialHostsInternal
		{
			get { return _AllowedCredentialHosts.List; }
			set { _AllowedCredentialHosts.List = value; }
		}
		/// <summary>
		/// Unlike the other two bags this one cascades Delete, so deleting a group also deletes the
		/// hosts it lists.
		/// </summary>
		[HasMany(typeof(CredentialHost), ColumnKey = "OwnerCredentialGroupId", RelationType = RelationType.Bag, Inverse = true, Lazy = true, OptimisticLock = false, Cascade = ManyRelationCascadeEnum.Delete, CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", CollectionType = typeof(ObservableBagType<ICredentialHost>))]
		public virtual IObservableList<ICredentialHost> AllowedCredentialHosts
		{
			get { return _AllowedCredentialHosts; }
		}
		[BelongsTo("ParentId", Type = typeof(CredentialGroup), Access = PropertyAccess.AlwaysValid)]
		public virtual ICredentialGroup Parent
		{
			get { return _Parent; }
			set
			{
				// Reference comparison, so assigning the same instance raises no notification.
				// Only the field changes here; the new parent's Children list is not touched,
				// whereas adding to Children does set Parent through ChildrenItemAdded.
				if (!object.ReferenceEquals(_Parent, value))
				{
					_Parent = value;
					NotifyPropertyChanged(ParentProperty);
				}
			}
		}
		[BelongsTo("OwnerId", Type = typeof(User), Access = PropertyAccess.AlwaysValid)]
		public virtual IUser Owner
		{
			get { return _Owner; }
			set
			{
				SetOwner(value, SetOptions.Default);
			}
		}

		/// <summary>
		/// The cast requires the runtime instance to be a CredentialGroup, or it throws
		/// InvalidCastException when an item is added.
		/// </summary>
		void CredentialsItemAdded(ICredential item)
		{
			item.CredentialGroup = ((CredentialGroup) this);
		}

		void CredentialsItemRemoved(ICredential item)
		{
			// Removal clears the back-reference, so a credential taken out of the bag no longer
			// points at this group.
			item.CredentialGroup = null;
		}

		void ChildrenItemAdded(ICredentialGroup item)
		{
			item.Parent = ((CredentialGroup) this);
		}

		void ChildrenItemRemoved(ICredentialGroup item)
		{
			item.Parent = null;
		}

		void AllowedCredentialHostsItemAdded(ICredentialHost item)
		{
			item.OwnerCredentialGroup = ((CredentialGroup) this);
		}

		void AllowedCredentialHostsItemRemoved(ICredentialHost item)
		{
			item.OwnerCredentialGroup = null;
		}

		/// <summary>
		/// Same effect as the Parent setter: stores the reference and notifies only on change;
		/// options does not alter the behavior.
		/// </summary>
		public virtual void SetParent(ICredentialGroup value, SetOptions options)
		{
			if (!object.ReferenceEquals(_Parent, value))
			{
				_Parent = value;
				NotifyPropertyChanged(ParentProperty);
			}
		}

		public virtual void SetOwner(IUser value, SetOptions options)
		{
			if (!object.ReferenceEquals(_Owner, value))
			{
				// The field takes the new value before the owners' lists are touched, so a call
				// back into SetOwner from those lists meets the reference check and returns at
				// once.
				var backup = _Owner;
				_Owner = value;
				// Bidirectional False updates only this side; Default or True also moves this
				// group from the old owner's PrivateCredentialGroups to the new owner's, with
				// Contains checks keeping it listed at most once.
				if (options.Bidirectional != BooleanOrDefault.False)
				{
					if ((backup != null) && (backup.PrivateCredentialGroups.Contains((ICredentialGroup) this)))
					{
						backup.PrivateCredentialGroups.Remove((ICredentialGroup) this);
					}
					if ((value != null) && (!value.PrivateCredentialGroups.Contains((ICredentialGroup) this)))
					{
						value.PrivateCredentialGroups.Add((ICredentialGroup) this);
					}
				}
				NotifyPropertyChanged(OwnerProperty);
			}
		}
        public override bool UserCanSeeCredObject(IUser user)
        {
		    // Root groups are visible to everyone. Otherwise any permission on this group makes it
		    // visible; if the user has none and inheritance is blocked, ViewFolders on the parent
		    // still shows it, since ParentAccess below passes nothing down then. Example: parent
		    // grants only ViewFolders, inheritance blocked, no rights here: visible is false,
		    // parentAccess.ViewFolders is true, result true.
		    if (Parent == null) return true;
		    IPermissionSet access = UserAccess(user);
		    bool visible = access.HasAnyPermission();
		    if (!visible && PermissionInheritanceBlocked)
		    {
		        IPermissionSet parentAccess = Parent.UserAccess(user);
		        if (parentAccess.ViewFolders) return true;
		    }
            return visible;
        }

        public virtual bool UserCanSeeDescendantOfInvisibleGroup(IUser user)
        {
            List<IAccessRow> allAccessRows;
            using (new DataScope())
            {
                // Rows come from every effective role plus the user's own rows, so a grant through
                // either route counts.
                allAccessRows = user.GetEffectiveRoles<IRole>().SelectMany(r => r.AccessRows).ToList();
                allAccessRows.AddRange(user.AccessRows.ToList());

                // Keeps rows tied to an object that grant at least one of the five view
                // permissions; this query is deferred and is evaluated by the Any below.
                IEnumerable<Guid> objIds = allAccessRows.Where(ar => ar.CredentialObject != null)
                                                        .Where(
                                                            ar =>
                                                            ar.PermissionSet.ViewEntryContents ||
                                                            ar.PermissionSet.ViewEntryHistory ||
                                                            ar.PermissionSet.ViewEntryNames ||
                                                            ar.PermissionSet.ViewEntryPassword ||
                                                            ar.PermissionSet.ViewFolders
                                                            )
                                                        .Select(ar => ar.CredentialObject.Id);
                // True as soon as one descendant's Id is in the set; no descendants gives false.
                // Returning inside the using makes Any run before the DataScope is disposed.
                return Descendants.Any(d => objIds.Contains(d.Id));
            }
        }
        protected override IPermissionSet ParentAccess(IRole role)
		{
			// Blocked inheritance or a root group contributes an empty PermissionSet, so nothing
			// is inherited; otherwise the parent's own access for the role is used.
			if (PermissionInheritanceBlocked || Parent == null) return new PermissionSet();
			return Parent.RoleAccess(role);
		}

		protected override IPermissionSet ParentAccess(IUser user)
		{
			if (PermissionInheritanceBlocked || Parent == null) return new PermissionSet();
			return Parent.UserAccess(user);
		}

		public virtual List<IUser> Users
		{
			get
			{
				// Keeps only rows whose object is this group itself and returns each row's user in
				// row order; no Distinct is applied, so a user with two such rows appears twice.
				var credGroupAccessRows = AccessRows.Where(row => row.CredentialObject.Id == Id);
				return credGroupAccessRows.Select(row => row.User).ToList();
			}
		}

		public virtual bool IsRoot
		{
			get { return Parent == null; }
		}

		public override string FullPath
		{
			get
			{
				// Builds the path by prepending. Example: group B under root A: start "/", B is
				// not root so insert "B" then "/" giving "/B/"; move to A, which is root, insert
				// "A" giving "A/B/". A root alone named R yields "R/".
				var path = new StringBuilder("/");
				ICredentialGroup credentialGroup = this;
				while (!credentialGroup.IsRoot)
				{
					path.Insert(0, credentialGroup.Name);
					path.Insert(0, "/");
					credentialGroup = credentialGroup.Parent;
				}
				path.Insert(0, credentialGroup.Name);
				return path.ToString();
			}
		}
	}
}
