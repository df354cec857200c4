/*
 * Holds the persisted state of a scheduled task. This covers a cron expression, an enabled flag, a
 * unique name, a trigger mode stored as a string, a trigger type name, and child collections of
 * actions, locks and execution logs. Each scalar setter raises a property change notice only when
 * the value actually changes. The collections sit in observable wrappers whose add and remove
 * events set or clear the child's Task back reference, so adding a child to a collection also
 * links it to this task. NHibernate fills the collections through the private Internal properties,
 * reached via ProcessingModelInternalPropertyAccessor, which swap the list inside each wrapper and
 * keep the wrapper itself.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Castle.ActiveRecord;
using MelveTec.Typed;
using Pleasant.Processing.Model;
using Pleasant.Watchers;
using SelviTia.Support;
using SelviTia.Support.Wpf;

namespace Pleasant.Processing.Database
{
    /// <summary>
    /// Abstract; TaskConfiguration is the mapped concrete type, and the item handlers below cast
    /// this object to it.
    /// </summary>
    public abstract class TaskConfigurationBase :
        ModellerRecordBase
, 
		ITaskConfiguration
		
    {

		#region Declarations		
		
		/// <summary>
		/// NHibernate reads and writes these fields directly through FieldCamelcaseUnderscore
		/// access, which skips the setters and their change notices.
		/// </summary>
		private string _cronExpression;

        private bool _enabled;

        private string _name;

        private AutomatedTaskTriggerMode _triggerMode;

        private string _triggerTypeName;

				/// <summary>
				/// Each wrapper is created once in the constructor and kept for the life of the
				/// object; only the list inside it changes.
				/// </summary>
				private AutomaticObservableCollection<ITaskActionConfiguration> _actions;

        private AutomaticObservableCollection<ITaskExecutionLock> _locks;

        private AutomaticObservableCollection<ITaskExecutionLog> _executionLogs;

#pragma warning disable 612
public TaskConfigurationBase()
{
		// The handlers are attached before PartialClassInitializer runs, so anything added during
		// initialization already goes through them.
		_actions = new AutomaticObservableCollection<ITaskActionConfiguration>(new ObservableList<ITaskActionConfiguration>());
		_actions.ItemAdded += this.ActionsItemAdded;
		_actions.ItemRemoved += this.ActionsItemRemoved;
		_locks = new AutomaticObservableCollection<ITaskExecutionLock>(new ObservableList<ITaskExecutionLock>());
		_locks.ItemAdded += this.LocksItemAdded;
		_locks.ItemRemoved += this.LocksItemRemoved;
		_executionLogs = new AutomaticObservableCollection<ITaskExecutionLog>(new ObservableList<ITaskExecutionLog>());
		_executionLogs.ItemAdded += this.ExecutionLogsItemAdded;
		_executionLogs.ItemRemoved += this.ExecutionLogsItemRemoved;
    // Runs last, so partial-class initialization sees all three collections created and wired.
    PartialClassInitializer<TaskConfigurationBase>.Initialize(this);
}
#pragma warning restore 612


		#endregion

		#region Properties


        [PropertyAttribute(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual System.String CronExpression
        {
            get
            {
                return _cronExpression;
            }
			set
            {
                // The inequality check stops repeated assignment of the same value from raising a
                // notice; for strings it compares content, not reference.
                if (_cronExpression != value)
                {
                    _cronExpression = value;
                    NotifyPropertyChanged("CronExpression");
                }
            }
        }
        [PropertyAttribute(ColumnType = "Boolean", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
        public virtual System.Boolean Enabled
        {
            get
            {
                return _enabled;
            }
			set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    NotifyPropertyChanged("Enabled");
                }
            }
        }
        /// <summary>
        /// Unique = true marks the Name column unique in the mapping, so two configurations may not
        /// share a name in the database.
        /// </summary>
        [PropertyAttribute(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true, Unique = true)]
        public virtual System.String Name
        {
            get
            {
                return _name;
            }
			set
            {
                if (_name != value)
                {
                    _name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }
        /// <summary>
        /// The column type points at the enum-string user type in this assembly, so the mode is
        /// stored by its name rather than its number.
        /// </summary>
        [PropertyAttribute(ColumnType = "Pleasant.Processing.Database.ProcessingModelEnumStringUserTypePrisavo_Processing_Model_AutomatedTaskTriggerMode, Pleasant.Processing", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
        public virtual Pleasant.Processing.Model.AutomatedTaskTriggerMode TriggerMode
        {
            get
            {
                return _triggerMode;
            }
			set
            {
                if (_triggerMode != value)
                {
                    _triggerMode = value;
                    NotifyPropertyChanged("TriggerMode");
                }
            }
        }
        [PropertyAttribute(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual System.String TriggerTypeName
        {
            get
            {
                return _triggerTypeName;
            }
			set
            {
                if (_triggerTypeName != value)
                {
                    _triggerTypeName = value;
                    NotifyPropertyChanged("TriggerTypeName");
                }
            }
        }

		/// <summary>
		/// Swaps the list inside the wrapper, not the wrapper, so outside references to Actions and
		/// the event hookups stay valid when NHibernate loads or replaces the collection.
		/// </summary>
		private IObservableList<ITaskActionConfiguration> ActionsInternal
		{
            get { return _actions.List; }
            set { _actions.List = value; }
		}

        /// <summary>
        /// An indexed list ordered by the CallOrder column and not inverse, so this side writes
        /// TaskId and the index. AllDeleteOrphan saves actions along with the task and deletes an
        /// action once it leaves this list.
        /// </summary>
        [HasManyAttribute(typeof(TaskActionConfiguration), Cascade = ManyRelationCascadeEnum.AllDeleteOrphan, ColumnKey = "TaskId", CustomAccess="Pleasant.Processing.Database.ProcessingModelInternalPropertyAccessor, Pleasant.Processing", Index="CallOrder", OptimisticLock = false, RelationType=RelationType.List, CollectionType=typeof(ObservableListType<ITaskActionConfiguration>), Lazy=true)]
        public virtual IObservableList<ITaskActionConfiguration> Actions
        {
            get
            {
                return _actions;
            }
        }

		private IObservableList<ITaskExecutionLock> LocksInternal
		{
            get { return _locks.List; }
            set { _locks.List = value; }
		}

        /// <summary>
        /// An inverse bag, so TaskId comes from each lock's own Task property. Only Delete
        /// cascades, so removing a lock from this bag does not delete it, and saving the task does
        /// not save new locks.
        /// </summary>
        [HasManyAttribute(typeof(TaskExecutionLock), Cascade = ManyRelationCascadeEnum.Delete, ColumnKey = "TaskId", CustomAccess="Pleasant.Processing.Database.ProcessingModelInternalPropertyAccessor, Pleasant.Processing", Inverse=true, OptimisticLock = false, RelationType=RelationType.Bag, CollectionType=typeof(ObservableBagType<ITaskExecutionLock>), Lazy=true)]
        public virtual IObservableList<ITaskExecutionLock> Locks
        {
            get
            {
                return _locks;
            }
        }

		private IObservableList<ITaskExecutionLog> ExecutionLogsInternal
		{
            get { return _executionLogs.List; }
            set { _executionLogs.List = value; }
		}

        /// <summary>
        /// An inverse bag with AllDeleteOrphan, so saving the task saves new logs and removing one
        /// deletes it. TaskId still comes from each log's Task property.
        /// </summary>
        [HasManyAttribute(typeof(TaskExecutionLog), Cascade = ManyRelationCascadeEnum.AllDeleteOrphan, ColumnKey = "TaskId", CustomAccess="Pleasant.Processing.Database.ProcessingModelInternalPropertyAccessor, Pleasant.Processing", Inverse=true, OptimisticLock = false, RelationType=RelationType.Bag, CollectionType=typeof(ObservableBagType<ITaskExecutionLog>), Lazy=true)]
        public virtual IObservableList<ITaskExecutionLog> ExecutionLogs
        {
            get
            {
                return _executionLogs;
            }
        }

		#endregion Properties



		#region Related Objects

		/// <summary>
		/// Fires when an action enters the collection and points it back at this task. The cast
		/// throws InvalidCastException if this object is another subclass of TaskConfigurationBase.
		/// </summary>
		private void ActionsItemAdded(ITaskActionConfiguration item)
		{
            item.Task = (TaskConfiguration)this;
		}

		/// <summary>
		/// Clears the back reference when an action leaves the collection; under AllDeleteOrphan
		/// the removed action is then deleted on flush.
		/// </summary>
		private void ActionsItemRemoved(ITaskActionConfiguration item)
		{
			item.Task = null;
		}
		/// <summary>
		/// For a TaskExecutionLockBase item, this assignment runs its SetTask, whose Contains check
		/// guards against adding the lock to Locks a second time.
		/// </summary>
		private void LocksItemAdded(ITaskExecutionLock item)
		{
            item.Task = (TaskConfiguration)this;
		}

		private void LocksItemRemoved(ITaskExecutionLock item)
		{
			item.Task = null;
		}
		/// <summary>
		/// For a TaskExecutionLogBase item, this runs its SetTask, whose Contains check guards
		/// against adding the log to ExecutionLogs a second time.
		/// </summary>
		private void ExecutionLogsItemAdded(ITaskExecutionLog item)
		{
            item.Task = (TaskConfiguration)this;
		}

		private void ExecutionLogsItemRemoved(ITaskExecutionLog item)
		{
			item.Task = null;
		}

		#endregion Related Objects

		#region Equality Operators
		/// <summary>
		/// Equals and the == operator both use EntityHelper.EntityReferenceEquals, so the two
		/// agree.
		/// </summary>
		public override bool Equals(object obj)
		{
            return EntityHelper.EntityReferenceEquals(this, obj);
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		
		/// <summary>
		/// Operators are static and picked by compile-time type, so comparing two
		/// ITaskConfiguration references with == uses plain reference equality.
		/// </summary>
		public static bool operator ==(TaskConfigurationBase a, TaskConfigurationBase b)
		{
            return EntityHelper.EntityReferenceEquals(a, b);
		}

		public static bool operator !=(TaskConfigurationBase a, TaskConfigurationBase b)
		{
			return !(a == b);
		}
		#endregion Equality Operators
    }
}
