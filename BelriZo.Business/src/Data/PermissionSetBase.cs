/*
 * Supplies the behaviour shared by permission sets: a lazily loaded bag of access rows, an audit
 * identity from the inherited Id and Name, and operations over the whole set of 45 boolean flags.
 * The access-row bag sits inside an observable collection wrapper whose add and remove events set
 * or clear each row's PermissionSet back-reference. The mapping is inverse, so that back-reference
 * is what the row side persists. Or merges two sets into a new PermissionSet, EquivalentTo
 * compares them flag by flag, and the two HasAny methods test for a set flag. These four read only
 * flags and never look at access rows, Id or Name.
 */
using System;
using System.Collections.Generic;
using Castle.ActiveRecord;
using Pleasant;
using BelriZo.Business.Data;
using SelviTia.Support;
using SelviTia.Support.Wpf;

namespace BelriZo.Business.Data
{
	public abstract class PermissionSetBase : CredObjAction, IPermissionSet, IAuditNamed
	{
		#region Property Name Constants
		public const string AccessRowsProperty = "AccessRows";
		#endregion

		#region Relation Properties

		/// <summary>
		/// The public getter returns this wrapper itself, the object whose ItemAdded and
		/// ItemRemoved events the constructor subscribes to, rather than the raw list it holds.
		/// </summary>
		private AutomaticObservableCollection<IAccessRow> _accessRows;

		/// <summary>
		/// Swaps the list inside the wrapper rather than replacing _accessRows, so the
		/// constructor's event subscriptions survive a replacement list.
		/// </summary>
		private IObservableList<IAccessRow> AccessRowsInternal { get { return _accessRows.List; } set { _accessRows.List = value; } }
		#region PropertyDoc: AccessRows
		/// <summary>
		/// Gets collection.
		/// </summary>
		#endregion
		[HasMany(typeof(AccessRow), RelationType = RelationType.Bag, Lazy = true, CollectionType = typeof(ObservableBagType<IAccessRow>), ColumnKey = "PermissionSetId", OptimisticLock = false, CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Inverse = true)]
		public virtual IObservableList<IAccessRow> AccessRows { get { return _accessRows; } }

		private void AccessRowsItemAdded(IAccessRow item)
		{
			// The cast through object compiles from the abstract base, but it throws
			// InvalidCastException unless this instance is a PermissionSet at run time.
			item.PermissionSet = (PermissionSet)(object)this;
		}

		private void AccessRowsItemRemoved(IAccessRow item)
		{
			// Clearing the back-reference means a removed row no longer names this set as its
			// owner, which matters because the inverse mapping persists the row's side.
			item.PermissionSet = null;
		}

		#endregion

	    public PermissionSetBase()
	    {
            // Order matters here: the wrapper is created and subscribed before
            // PartialClassInitializer runs, so any initialization it performs finds AccessRows
            // already in place.
            _accessRows = new AutomaticObservableCollection<IAccessRow>(new ObservableList<IAccessRow>());
            _accessRows.ItemAdded += AccessRowsItemAdded;
            _accessRows.ItemRemoved += AccessRowsItemRemoved;
            PartialClassInitializer<PermissionSetBase>.Initialize(this);
	    }

	    /// <summary>
        /// Provides Id for audits
        /// </summary>
        public virtual Guid AuditId
        {
            get { return Id; }
        }

        /// <summary>
        /// Provides Name for audits
        /// </summary>
        public virtual string AuditName
        {
            get { return Name; }
        }

        /// <summary>
        /// Returns a new PermissionSet in which each flag is true when it is true in this set or in
        /// rhs; neither operand is changed. Example: this set has only ViewFolders, and rhs has
        /// only AddEntries and GrantPermissions, so the result has exactly those three flags set.
        /// The result is a fresh object with its own empty AccessRows, unrelated to either input's
        /// rows, Id or Name. A null rhs throws NullReferenceException.
        /// </summary>
        public virtual IPermissionSet Or(IPermissionSet rhs)
        {
            
            // The initializer names all 45 flags. A flag left out of this list would keep whatever
            // value a new PermissionSet starts with, regardless of the inputs.
            var result = new PermissionSet()
            {
                AddEntries = AddEntries || rhs.AddEntries,
                AddFolders = AddFolders || rhs.AddFolders,
                DeleteEntries = DeleteEntries || rhs.DeleteEntries,
                DeleteFolders = DeleteFolders || rhs.DeleteFolders,
                ModifyEntries = ModifyEntries || rhs.ModifyEntries,
                ModifyProxySettings = ModifyProxySettings || rhs.ModifyProxySettings,
                ModifyFolderNames = ModifyFolderNames || rhs.ModifyFolderNames,
                ModifyCommentSettings = ModifyCommentSettings || rhs.ModifyCommentSettings,
                ModifyNotificationSettings = ModifyNotificationSettings || rhs.ModifyNotificationSettings,
                ModifyPasswordAutoChangeSettings = ModifyPasswordAutoChangeSettings || rhs.ModifyPasswordAutoChangeSettings,
                MoveEntries = MoveEntries || rhs.MoveEntries,
                MoveFolders = MoveFolders || rhs.MoveFolders,
                ViewEntryContents = ViewEntryContents || rhs.ViewEntryContents,
                ViewEntryPassword = ViewEntryPassword || rhs.ViewEntryPassword,
                ViewEntryNames = ViewEntryNames || rhs.ViewEntryNames,
                ViewFolders = ViewFolders || rhs.ViewFolders,
                ViewEntryHistory = ViewEntryHistory || rhs.ViewEntryHistory,
                ViewSecurity = ViewSecurity || rhs.ViewSecurity,
                UseViaProxy = UseViaProxy || rhs.UseViaProxy,
                ViewRecordedSessions = ViewRecordedSessions || rhs.ViewRecordedSessions,
                SetBlockInheritance = SetBlockInheritance || rhs.SetBlockInheritance,
                GrantAddEntries = GrantAddEntries || rhs.GrantAddEntries,
                GrantAddFolders = GrantAddFolders || rhs.GrantAddFolders,
                GrantDeleteEntries = GrantDeleteEntries || rhs.GrantDeleteEntries,
                GrantDeleteFolders = GrantDeleteFolders || rhs.GrantDeleteFolders,
                GrantModifyEntries = GrantModifyEntries || rhs.GrantModifyEntries,
                GrantModifyProxySettings = GrantModifyProxySettings || rhs.GrantModifyProxySettings,
                GrantModifyFolderNames = GrantModifyFolderNames || rhs.GrantModifyFolderNames,
                GrantModifyCommentSettings = GrantModifyCommentSettings || rhs.GrantModifyCommentSettings,
                GrantModifyNotificationSettings = GrantModifyNotificationSettings || rhs.GrantModifyNotificationSettings,
                GrantMoveEntries = GrantMoveEntries || rhs.GrantMoveEntries,
                GrantModifyPasswordAutoChangeSettings = GrantModifyPasswordAutoChangeSettings || rhs.GrantModifyPasswordAutoChangeSettings,
                GrantMoveFolders = GrantMoveFolders || rhs.GrantMoveFolders,
                GrantViewEntryContents = GrantViewEntryContents || rhs.GrantViewEntryContents,
                GrantViewEntryPassword = GrantViewEntryPassword || rhs.GrantViewEntryPassword,
                GrantViewEntryNames = GrantViewEntryNames || rhs.GrantViewEntryNames,
                GrantViewFolders = GrantViewFolders || rhs.GrantViewFolders,
                GrantViewEntryHistory = GrantViewEntryHistory || rhs.GrantViewEntryHistory,
                GrantViewSecurity = GrantViewSecurity || rhs.GrantViewSecurity,
                GrantUseViaProxy = GrantUseViaProxy || rhs.GrantUseViaProxy,
                GrantViewRecordedSessions = GrantViewRecordedSessions || rhs.GrantViewRecordedSessions,
                GrantSetBlockInheritance = GrantSetBlockInheritance || rhs.GrantSetBlockInheritance,
                GrantPermissions = GrantPermissions || rhs.GrantPermissions,
                ViewOffline = ViewOffline || rhs.ViewOffline,
                GrantViewOffline = GrantViewOffline || rhs.GrantViewOffline
            };

            return result;
        }

        /// <summary>
        /// Compares the 45 flags only, so two sets with different Id, Name or access rows count as
        /// equivalent when every flag matches. The &amp;&amp; chain stops at the first differing
        /// flag, and a null target throws NullReferenceException. Example: a set with only
        /// ViewFolders set is not equivalent to TruePermissionSet, whose other 44 flags are true.
        /// </summary>
        public virtual bool EquivalentTo(IPermissionSet target)
        {
            return target.AddEntries == AddEntries &&
                target.AddFolders == AddFolders &&
                target.DeleteEntries == DeleteEntries &&
                target.DeleteFolders == DeleteFolders &&
                target.ModifyEntries == ModifyEntries &&
                target.ModifyProxySettings == ModifyProxySettings &&
                target.ModifyFolderNames == ModifyFolderNames &&
                target.ModifyCommentSettings == ModifyCommentSettings &&
                target.ModifyNotificationSettings == ModifyNotificationSettings &&
                target.ModifyPasswordAutoChangeSettings == ModifyPasswordAutoChangeSettings &&
                target.MoveEntries == MoveEntries &&
                target.MoveFolders == MoveFolders &&
                target.ViewEntryContents == ViewEntryContents &&
                target.ViewEntryPassword == ViewEntryPassword &&
                target.ViewEntryNames == ViewEntryNames &&
                target.ViewFolders == ViewFolders &&
                target.ViewEntryHistory == ViewEntryHistory &&
                target.ViewSecurity == ViewSecurity &&
                target.UseViaProxy == UseViaProxy &&
                target.ViewRecordedSessions == ViewRecordedSessions &&
                target.SetBlockInheritance == SetBlockInheritance &&
                target.GrantAddEntries == GrantAddEntries &&
                target.GrantAddFolders == GrantAddFolders &&
                target.GrantDeleteEntries == GrantDeleteEntries &&
                target.GrantDeleteFolders == GrantDeleteFolders &&
                target.GrantModifyEntries == GrantModifyEntries &&
                target.GrantModifyProxySettings == GrantModifyProxySettings &&
                target.GrantModifyFolderNames == GrantModifyFolderNames &&
                target.GrantModifyCommentSettings == GrantModifyCommentSettings &&
                target.GrantModifyNotificationSettings == GrantModifyNotificationSettings &&
                target.GrantModifyPasswordAutoChangeSettings == GrantModifyPasswordAutoChangeSettings &&
                target.GrantMoveEntries == GrantMoveEntries &&
                target.GrantMoveFolders == GrantMoveFolders &&
                target.GrantViewEntryContents == GrantViewEntryContents &&
                target.GrantViewEntryPassword == GrantViewEntryPassword &&
                target.GrantViewEntryNames == GrantViewEntryNames &&
                target.GrantViewFolders == GrantViewFolders &&
                target.GrantViewEntryHistory == GrantViewEntryHistory &&
                target.GrantViewSecurity == GrantViewSecurity &&
                target.GrantUseViaProxy == GrantUseViaProxy &&
                target.GrantViewRecordedSessions == GrantViewRecordedSessions &&
                target.GrantSetBlockInheritance == GrantSetBlockInheritance &&
                target.GrantPermissions == GrantPermissions &&
                target.ViewOffline == ViewOffline &&
                target.GrantViewOffline == GrantViewOffline;
        }

        /// <summary>
        /// Returns true as soon as any of the 45 flags, ordinary or grant, is set, so only a set
        /// with every flag false yields false. A set holding just GrantViewOffline therefore
        /// returns true here.
        /// </summary>
        public virtual bool HasAnyPermission()
        {
            return
                AddEntries ||
                AddFolders ||
                DeleteEntries ||
                DeleteFolders ||
                ModifyEntries ||
                ModifyProxySettings ||
                ModifyFolderNames ||
                ModifyNotificationSettings ||
                ModifyCommentSettings ||
                ModifyPasswordAutoChangeSettings ||
                MoveEntries ||
                MoveFolders ||
                ViewEntryContents ||
                ViewEntryPassword ||
                ViewEntryNames ||
                ViewFolders ||
                ViewEntryHistory ||
                ViewSecurity ||
                UseViaProxy ||
                ViewRecordedSessions ||
                SetBlockInheritance ||
                GrantAddEntries ||
                GrantAddFolders ||
                GrantDeleteEntries ||
                GrantDeleteFolders ||
                GrantModifyEntries ||
                GrantModifyProxySettings ||
                GrantModifyFolderNames ||
                GrantModifyNotificationSettings ||
                GrantModifyCommentSettings ||
                GrantModifyPasswordAutoChangeSettings ||
                GrantMoveEntries ||
                GrantMoveFolders ||
                GrantViewEntryContents ||
                GrantViewEntryPassword ||
                GrantViewEntryNames ||
                GrantViewFolders ||
                GrantViewEntryHistory ||
                GrantViewSecurity ||
                GrantUseViaProxy ||
                GrantViewRecordedSessions ||
                GrantSetBlockInheritance ||
                GrantPermissions ||
                ViewOffline ||
                GrantViewOffline;
        }

        /// <summary>
        /// ORs the grant flags listed below and stops at the first true one. Ordinary flags are not
        /// consulted, so a set with only ViewFolders and AddEntries set returns false here, while
        /// HasAnyPermission returns true for it.
        /// </summary>
        public virtual bool HasAnyGrantPermission()
        {
            return
                GrantAddEntries ||
                GrantAddFolders ||
                GrantDeleteEntries ||
                GrantDeleteFolders ||
                GrantModifyEntries ||
                GrantModifyFolderNames ||
                GrantModifyProxySettings ||
                GrantModifyNotificationSettings ||
                GrantModifyCommentSettings ||
                GrantModifyPasswordAutoChangeSettings ||
                GrantMoveEntries ||
                GrantMoveFolders ||
                GrantPermissions ||
                GrantSetBlockInheritance ||
                GrantViewFolders ||
                GrantViewEntryHistory ||
                GrantViewSecurity ||
                GrantUseViaProxy ||
                GrantViewRecordedSessions ||
                GrantViewOffline;
        }

    }
}
