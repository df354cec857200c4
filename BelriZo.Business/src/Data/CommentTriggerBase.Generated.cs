/*
 * Holds a comment trigger's required-comment collection and keeps both sides of that one-to-many
 * link consistent. The constructor wraps an empty observable list and subscribes to its add and
 * remove events. Adding an item then points the item's CommentTrigger at this object, and removing
 * one clears that reference. Because the mapping is inverse, the link is saved from each
 * RequireComment's CommentTrigger value, which is why these handlers matter. The audit members
 * expose the inherited Id and Name.
 */
#pragma warning disable 109



#pragma warning disable 108




using SelviTia.Support;
using SelviTia.Support.Wpf;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using MelveTec;
using Pleasant.Templating;
using Pleasant.Processing;
using BeltaTor.Model;
using Pleasant.VirtualFileSystem;
using Castle.ActiveRecord;
using Castle.ActiveRecord.Framework;
#pragma warning restore 108
#pragma warning restore 109

namespace BelriZo.Business.Data
{ 
	#region CommentTriggerBase
	
	/// <summary>
	/// There are no comments for CommentTriggerBase in the schema.
	/// </summary>
	public abstract class CommentTriggerBase : CredObjAction, ICommentTrigger, ICredObjAction, IModellerRecordBase, BeltaTor.Model.IModellerRecordBase, Pleasant.Processing.IModellerRecordBase, Pleasant.Templating.IModellerRecordBase, Pleasant.VirtualFileSystem.IModellerRecordBase, MelveTec.IModellerRecordBase, INotifyPropertyChanged, IAuditNamed
	{
		public const string RequireCommentsProperty = "RequireComments";
		
		private SelviTia.Support.Wpf.AutomaticObservableCollection<BelriZo.Business.Data.IRequireComment> _requireComments;
		
		#region Constructors
		
		public CommentTriggerBase() : base()
		{
			// Many to many initialization for Required Comments
			_requireComments = new AutomaticObservableCollection<BelriZo.Business.Data.IRequireComment>(new ObservableList<BelriZo.Business.Data.IRequireComment>());
			// The handlers must be attached before any item is added; an item added earlier would
			// keep a stale or null CommentTrigger.
			_requireComments.ItemAdded += new Action<BelriZo.Business.Data.IRequireComment>(RequireCommentsItemAdded);
			_requireComments.ItemRemoved += new Action<BelriZo.Business.Data.IRequireComment>(RequireCommentsItemRemoved);
			// This runs after the collection and its handlers are in place, so the initializer
			// sees a ready collection.
			PartialClassInitializer<CommentTriggerBase>.Initialize(this);
		}
	
		#endregion
	
		#region Private Properties
		private SelviTia.Support.Wpf.IObservableList<BelriZo.Business.Data.IRequireComment> RequireCommentsInternal
		{
			get { return ((SelviTia.Support.Wpf.IObservableCollection<BelriZo.Business.Data.IRequireComment>)_requireComments).List; }
			// Replaces only the inner list, so the wrapper and its event subscriptions stay the
			// same instance.
			set { ((SelviTia.Support.Wpf.IObservableCollection<BelriZo.Business.Data.IRequireComment>)_requireComments).List = value; }
		}
		#endregion
	
		#region Public Properties
		#region RequireComments
		/// <summary>
		/// There are no comments for RequireComments in the schema.
		/// </summary>
		[global::Castle.ActiveRecord.HasManyAttribute(
typeof(BelriZo.Business.Data.RequireComment), ColumnKey="CommentTriggerId", CollectionType=typeof(SelviTia.Support.Wpf.ObservableBagType<BelriZo.Business.Data.IRequireComment>), CustomAccess="BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Inverse=true, Lazy=true, OptimisticLock=false, RelationType=RelationType.Bag)]
		public virtual SelviTia.Support.Wpf.IObservableList<BelriZo.Business.Data.IRequireComment> RequireComments
		{
			get { return _requireComments; }
		}
		#endregion // Public Properties
		#endregion
		#region Private methods
		private void RequireCommentsItemAdded(BelriZo.Business.Data.IRequireComment item)
		{
			// The cast throws InvalidCastException if this object is a CommentTriggerBase subclass
			// other than CommentTrigger.
			item.CommentTrigger = (BelriZo.Business.Data.CommentTrigger)this;
		}
		
		private void RequireCommentsItemRemoved(BelriZo.Business.Data.IRequireComment item)
		{
			item.CommentTrigger = null;
		}
		#endregion
		#region Audit related
		/// <summary>
		/// The audit identity is simply the record's own Id, with no separate audit key.
		/// </summary>
		public virtual System.Guid AuditId {
			get { return Id; }
		}
		public virtual System.String AuditName {
			get { return Name; }
		}
		#endregion
	}
	
	#endregion
}
