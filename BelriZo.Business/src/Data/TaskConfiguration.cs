/*
 * Defines the persisted task configuration record. It has mapped columns for the cron expression,
 * enabled flag, name, trigger mode and trigger type name, plus three lazily loaded child
 * collections: actions, execution locks and execution logs. Each collection is an observable
 * wrapper whose add and remove events set or clear the child's Task, so changing the collection
 * also updates the child's link back to its task. Explicit Pleasant.Processing.Database interface
 * members expose the same collections through cast wrappers built on first use. Scalar setters
 * raise a change notification only when the value really changes.
 */
#pragma warning disable 0108

using System;
using System.Collections.Generic;
using EntityAction = SelviTia.Support.EntityAction;
using ForeignKeyMutabilityOptions = SelviTia.Support.ForeignKeyMutabilityOptions;
using MethodChaining = SelviTia.Support.MethodChaining;
using BeltaTor.Model;
using SetOptions = SelviTia.Support.SetOptions;
using Pleasant.Templating;
using Pleasant.Watchers;
using Pleasant.VirtualFileSystem;
using Pleasant.Processing.Database;
using SelviTia.Support.Wpf;
using Pleasant.Processing.Model;

namespace BelriZo.Business.Data
{
	///<summary>
	/// Base class for a persisted record.
	/// <seealso cref="BelriZo.Business.Data.TaskConfiguration" />
	///</summary>
	public abstract class TaskConfigurationBase : ModellerRecordBase, ITaskConfiguration, Pleasant.Processing.Database.ITaskConfiguration
	{
		/// <summary>
		/// NHibernate reads and writes these fields directly because every mapping here uses
		/// FieldCamelcaseUnderscore access. Loading a record therefore bypasses the setters and
		/// raises no change notifications.
		/// </summary>
		private global::System.String _cronExpression;
		private global::System.Boolean _enabled;
		private global::System.String _name;
		private global::Pleasant.Processing.Model.AutomatedTaskTriggerMode _triggerMode;
		private global::System.String _triggerTypeName;
		
		///<summary>
		/// Identifies the CronExpression property.
		/// <seealso cref="BelriZo.Business.Data.TaskConfiguration.CronExpression" />
		///</summary>
		public const string CronExpressionProperty = "CronExpression";
		///<summary>
		/// Identifies the Enabled property.
		/// <seealso cref="BelriZo.Business.Data.TaskConfiguration.Enabled" />
		///</summary>
		public const string EnabledProperty = "Enabled";
		///<summary>
		/// Identifies the Name property.
		/// <seealso cref="BelriZo.Business.Data.TaskConfiguration.Name" />
		///</summary>
		public const string NameProperty = "Name";
		///<summary>
		/// Identifies the TriggerMode property.
		/// <seealso cref="BelriZo.Business.Data.TaskConfiguration.TriggerMode" />
		///</summary>
		public const string TriggerModeProperty = "TriggerMode";
		///<summary>
		/// Identifies the TriggerTypeName property.
		/// <seealso cref="BelriZo.Business.Data.TaskConfiguration.TriggerTypeName" />
		///</summary>
		public const string TriggerTypeNameProperty = "TriggerTypeName";
		///<summary>
		/// Identifies the Actions property.
		/// <seealso cref="BelriZo.Business.Data.TaskConfiguration.Actions" />
		///</summary>
		public const string ActionsProperty = "Actions";
		///<summary>
		/// Identifies the Locks property.
		/// <seealso cref="BelriZo.Business.Data.TaskConfiguration.Locks" />
		///</summary>
		public const string LocksProperty = "Locks";
		///<summary>
		/// Identifies the ExecutionLogs property.
		/// <seealso cref="BelriZo.Business.Data.TaskConfiguration.ExecutionLogs" />
		///</summary>
		public const string ExecutionLogsProperty = "ExecutionLogs";
		
		///<summary>
		/// Constructor.
		///</summary>
		public TaskConfigurationBase()
		: base() 
		{
			// Each collection and its handlers are created before the partial-class initializer
			// runs, so any code it invokes finds all three lists ready and hooked up.
			_actions = new AutomaticObservableCollection<ITaskActionConfiguration>(new ObservableList<ITaskActionConfiguration>());
			_actions.ItemAdded += ActionsItemAdded;
			_actions.ItemRemoved += ActionsItemRemoved;
			_locks = new AutomaticObservableCollection<ITaskExecutionLock>(new ObservableList<ITaskExecutionLock>());
			_locks.ItemAdded += LocksItemAdded;
			_locks.ItemRemoved += LocksItemRemoved;
			_executionLogs = new AutomaticObservableCollection<ITaskExecutionLog>(new ObservableList<ITaskExecutionLog>());
			_executionLogs.ItemAdded += ExecutionLogsItemAdded;
			_executionLogs.ItemRemoved += ExecutionLogsItemRemoved;
			// Runs last in the constructor, after every collection and handler exists.
			SelviTia.Support.PartialClassInitializer<TaskConfigurationBase>.Initialize(this);
		}
		
		[global::Castle.ActiveRecord.PropertyAttribute( 
		ColumnType="String"
		, Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string CronExpression
		{
			get
			{
				return _cronExpression;
			}
			set
			{
				// Assigning the current value again does nothing, so no change notification is
				// raised for it.
				if ( _cronExpression != value )
				{
					_cronExpression = value;
					NotifyPropertyChanged(CronExpressionProperty);
				}
			}
		}
		
		[global::Castle.ActiveRecord.PropertyAttribute( 
		ColumnType="Boolean"
		, Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore
		, NotNull=true)]
		public virtual bool Enabled
		{
			get
			{
				return _enabled;
			}
			set
			{
				if ( _enabled != value )
				{
					_enabled = value;
					NotifyPropertyChanged(EnabledProperty);
				}
			}
		}
		
		/// <summary>
		/// Mapped as a non-null, unique column, so two task records cannot be stored with the same
		/// name and a null name fails on save.
		/// </summary>
		[global::Castle.ActiveRecord.PropertyAttribute( 
		ColumnType="String"
		, Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore
		, NotNull=true
		, Unique=true)]
		public virtual string Name
		{
			get
			{
				return _name;
			}
			set
			{
				if ( _name != value )
				{
					_name = value;
					NotifyPropertyChanged(NameProperty);
				}
			}
		}
		
		/// <summary>
		/// Stored as the enum member's name, through the enum string type declared in
		/// BelriZo.Model.cs, rather than as a number.
		/// </summary>
		[global::Castle.ActiveRecord.PropertyAttribute( 
		ColumnType="BelriZo.Business.Data.BelriZoModelEnumStringUserTypePleasant_Processing_Model_AutomatedTaskTriggerMode, BelriZo.Business"
		, Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore
		, NotNull=true)]
		public virtual Pleasant.Processing.Model.AutomatedTaskTriggerMode TriggerMode
		{
			get
			{
				return _triggerMode;
			}
			set
			{
				if ( _triggerMode != value )
				{
					_triggerMode = value;
					NotifyPropertyChanged(TriggerModeProperty);
				}
			}
		}
		
		[global::Castle.ActiveRecord.PropertyAttribute( 
		ColumnType="String"
		, Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string TriggerTypeName
		{
			get
			{
				return _triggerTypeName;
			}
			set
			{
				if ( _triggerTypeName != value )
				{
					_triggerTypeName = value;
					NotifyPropertyChanged(TriggerTypeNameProperty);
				}
			}
		}
		
		private AutomaticObservableCollection<ITaskActionConfiguration> _actions;
		
		/// <summary>
		/// The setter swaps the list inside the existing wrapper instead of replacing the wrapper.
		/// Handlers attached in the constructor and references callers already hold to Actions
		/// therefore stay valid.
		/// </summary>
		private IObservableList<ITaskActionConfiguration> ActionsInternal
		{
			get
			{
				return _actions.List;
			}
			set
			{
				_actions.List = value;
			}
		}
		
		///<summary>
		/// Gets or sets the set of related <see cref="BelriZo.Business.Data.TaskActionConfiguration" /> instances.
		///</summary>
		[global::Castle.ActiveRecord.HasManyAttribute( 
		typeof(TaskActionConfiguration)
		, ColumnKey="TaskId"
		, Index="CallOrder"
		, Cascade=global::Castle.ActiveRecord.ManyRelationCascadeEnum.AllDeleteOrphan
		, CollectionType=typeof(ObservableListType<ITaskActionConfiguration>)
		, Lazy=true
		, CustomAccess="BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business"
		, RelationType=global::Castle.ActiveRecord.RelationType.List
		, OptimisticLock=false)]
		public virtual IObservableList<ITaskActionConfiguration> Actions
		{
			// Actions are an indexed list keyed by TaskId, with each position stored in CallOrder,
			// so their order survives a reload. AllDeleteOrphan deletes an action row once it is
			// removed from this list. The getter returns the wrapper, not its inner list, so that
			// every add and remove passes through the event handlers below.
			get
			{
				return _actions;
			}
		}
		
		private CastingObservableListWrapper<Pleasant.Processing.Database.ITaskActionConfiguration, ITaskActionConfiguration> _pleasantProcessingDatabaseActions;
		
		SelviTia.Support.Wpf.IObservableList<Pleasant.Processing.Database.ITaskActionConfiguration> Pleasant.Processing.Database.ITaskConfiguration.Actions
		{
			get
			{
				// Built once around Actions and cached, so each later call returns the same
				// wrapper instance.
				if ( _pleasantProcessingDatabaseActions == null )
				{
					_pleasantProcessingDatabaseActions = new CastingObservableListWrapper<Pleasant.Processing.Database.ITaskActionConfiguration, ITaskActionConfiguration>(Actions);
				}
				return _pleasantProcessingDatabaseActions;
			}
		}
		
		private AutomaticObservableCollection<ITaskExecutionLock> _locks;
		
		/// <summary>
		/// Swaps the inner list while keeping the wrapper and its Locks handlers in place.
		/// </summary>
		private IObservableList<ITaskExecutionLock> LocksInternal
		{
			get
			{
				return _locks.List;
			}
			set
			{
				_locks.List = value;
			}
		}
		
		///<summary>
		/// Gets or sets the set of related <see cref="BelriZo.Business.Data.TaskExecutionLock" /> instances.
		///</summary>
		[global::Castle.ActiveRecord.HasManyAttribute( 
		typeof(TaskExecutionLock)
		, ColumnKey="TaskId"
		, Cascade=global::Castle.ActiveRecord.ManyRelationCascadeEnum.Delete
		, CollectionType=typeof(ObservableBagType<ITaskExecutionLock>)
		, Lazy=true
		, CustomAccess="BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business"
		, RelationType=global::Castle.ActiveRecord.RelationType.Bag
		, Inverse=true
		, OptimisticLock=false
		)]
		public virtual IObservableList<ITaskExecutionLock> Locks
		{
			// The bag is inverse, so TaskId comes from each lock's own Task rather than from this
			// collection. Its cascade is Delete only: deleting the task deletes its locks, but
			// saving the task does not save new locks, and removing a lock from the list does not
			// delete it.
			get
			{
				return _locks;
			}
		}
		
		private CastingObservableListWrapper<Pleasant.Processing.Database.ITaskExecutionLock, ITaskExecutionLock> _pleasantProcessingDatabaseLocks;
		
		SelviTia.Support.Wpf.IObservableList<Pleasant.Processing.Database.ITaskExecutionLock> Pleasant.Processing.Database.ITaskConfiguration.Locks
		{
			get
			{
				// Created on first access and then reused for every later call.
				if ( _pleasantProcessingDatabaseLocks == null )
				{
					_pleasantProcessingDatabaseLocks = new CastingObservableListWrapper<Pleasant.Processing.Database.ITaskExecutionLock, ITaskExecutionLock>(Locks);
				}
				return _pleasantProcessingDatabaseLocks;
			}
		}
		
		private AutomaticObservableCollection<ITaskExecutionLog> _executionLogs;
		
		private IObservableList<ITaskExecutionLog> ExecutionLogsInternal
		{
			get
			{
				return _executionLogs.List;
			}
			set
			{
				_executionLogs.List = value;
			}
		}
		
		///<summary>
		/// Gets or sets the set of related <see cref="BelriZo.Business.Data.TaskExecutionLog" /> instances.
		///</summary>
		[global::Castle.ActiveRecord.HasManyAttribute( 
		typeof(TaskExecutionLog)
		, ColumnKey="TaskId"
		, Cascade=global::Castle.ActiveRecord.ManyRelationCascadeEnum.AllDeleteOrphan
		, CollectionType=typeof(ObservableBagType<ITaskExecutionLog>)
		, Lazy=true
		, CustomAccess="BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business"
		, RelationType=global::Castle.ActiveRecord.RelationType.Bag
		, Inverse=true
		, OptimisticLock=false
		)]
		public virtual IObservableList<ITaskExecutionLog> ExecutionLogs
		{
			// The bag is inverse, so each log's Task decides its TaskId; the add handler below
			// sets that Task. AllDeleteOrphan saves logs with the task and deletes any log removed
			// from this list.
			get
			{
				return _executionLogs;
			}
		}
		
		private CastingObservableListWrapper<Pleasant.Processing.Database.ITaskExecutionLog, ITaskExecutionLog> _pleasantProcessingDatabaseExecutionLogs;
		
		SelviTia.Support.Wpf.IObservableList<Pleasant.Processing.Database.ITaskExecutionLog> Pleasant.Processing.Database.ITaskConfiguration.ExecutionLogs
		{
			get
			{
				if ( _pleasantProcessingDatabaseExecutionLogs == null )
				{
					// Created on first access and then reused for every later call.
					_pleasantProcessingDatabaseExecutionLogs = new CastingObservableListWrapper<Pleasant.Processing.Database.ITaskExecutionLog, ITaskExecutionLog>(ExecutionLogs);
				}
				return _pleasantProcessingDatabaseExecutionLogs;
			}
		}
		
		/// <summary>
		/// The cast requires this instance to be a TaskConfiguration. Assigning Task runs the
		/// action's own setter, which keeps the action's side of the link.
		/// </summary>
		private void ActionsItemAdded(ITaskActionConfiguration item)
		{
			item.Task = (TaskConfiguration)this;
		}
		
		private void ActionsItemRemoved(ITaskActionConfiguration item)
		{
			// A removed child keeps no task reference.
			item.Task = null;
		}
		
		private void LocksItemAdded(ITaskExecutionLock item)
		{
			// Assigning Task goes through the lock's SetTask. That method stores the task before
			// touching any collection, so when it sees this same task again it returns without
			// adding the lock a second time.
			item.Task = (TaskConfiguration)this;
		}
		
		private void LocksItemRemoved(ITaskExecutionLock item)
		{
			// A lock left with a null Task cannot be saved as it is, because its TaskId column is
			// mapped NotNull.
			item.Task = null;
		}
		
		private void ExecutionLogsItemAdded(ITaskExecutionLog item)
		{
			item.Task = (TaskConfiguration)this;
		}
		
		private void ExecutionLogsItemRemoved(ITaskExecutionLog item)
		{
			// A log left with a null Task cannot be saved as it is, because its TaskId column is
			// mapped NotNull.
			item.Task = null;
		}
		
		public override bool Equals(object obj)
		{
			return SelviTia.Support.EntityHelper.EntityReferenceEquals(this, obj);
		}
		
		/// <summary>
		/// The hash code comes from the base record type while Equals uses the entity helper, so
		/// the two must agree for records to behave in sets and dictionaries.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		
		/// <summary>
		/// This operator applies only when both operands are typed as TaskConfigurationBase or a
		/// subclass. Comparisons made through ITaskConfiguration, such as those in the child
		/// SetTask methods, remain reference comparisons.
		/// </summary>
		public static bool operator ==(TaskConfigurationBase a, TaskConfigurationBase b)
		{
			return SelviTia.Support.EntityHelper.EntityReferenceEquals(a, b);
		}
		
		public static bool operator !=(TaskConfigurationBase a, TaskConfigurationBase b)
		{
			return !(a == b);
		}
	}
	
	///<summary>
	/// Represents a persisted <see cref="BelriZo.Business.Data.TaskConfiguration"/> record with
	/// no retrieval strategy specified.
	///</summary>
	[global::Castle.ActiveRecord.ActiveRecordAttribute(
	Lazy=true
	)]
	public class TaskConfiguration : TaskConfigurationBase
	{
		///<summary>
		/// Constructor.
		///</summary>
		public TaskConfiguration()
		: base() 
		{
		}
		
	}
}
#pragma warning restore 0108
