/*
 * Records one run of a task: start time, optional completion time, an error flag, the serialized
 * log entries and the owning task. Scalar setters raise a change notice only when the value
 * differs. The Task setter keeps the task's ExecutionLogs collection in step through SetTask, and
 * a one-sided change is possible through its options.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Castle.ActiveRecord;
using MelveTec.Typed;
using Pleasant.Watchers;
using SelviTia.Support;
using SelviTia.Support.Wpf;

namespace Pleasant.Processing.Database
{
    public abstract class TaskExecutionLogBase :
        ModellerRecordBase
, 
		ITaskExecutionLog
		
    {

		#region Declarations		
		
		/// <summary>
		/// Null until a completion time is set; the column is not marked NotNull, so a null value
		/// is stored as is.
		/// </summary>
		private System.DateTimeOffset? _completeDate;

        /// <summary>
        /// Mapped as StringClob, so the serialized entries go to a large text column.
        /// </summary>
        private string _entriesSerialized;

        private bool _hasError;

        private System.DateTimeOffset _startDate;

        private ITaskConfiguration _task;

#pragma warning disable 612
		public TaskExecutionLogBase()
		{
            PartialClassInitializer<TaskExecutionLogBase>.Initialize(this);
		}
#pragma warning restore 612


		#endregion

		#region Properties


        [PropertyAttribute(ColumnType = "SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support", Access = PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual System.Nullable<System.DateTimeOffset> CompleteDate
        {
            get
            {
                return _completeDate;
            }
			set
            {
                // Nullable comparison: null against a value counts as a change, and two nulls do
                // not.
                if (_completeDate != value)
                {
                    _completeDate = value;
                    NotifyPropertyChanged("CompleteDate");
                }
            }
        }
        [PropertyAttribute(ColumnType = "StringClob", Access = PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual System.String EntriesSerialized
        {
            get
            {
                return _entriesSerialized;
            }
			set
            {
                if (_entriesSerialized != value)
                {
                    _entriesSerialized = value;
                    NotifyPropertyChanged("EntriesSerialized");
                }
            }
        }
        [PropertyAttribute(ColumnType = "Boolean", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
        public virtual System.Boolean HasError
        {
            get
            {
                return _hasError;
            }
			set
            {
                if (_hasError != value)
                {
                    _hasError = value;
                    NotifyPropertyChanged("HasError");
                }
            }
        }
        /// <summary>
        /// The field is not nullable, so a new log holds default(DateTimeOffset) until StartDate is
        /// assigned.
        /// </summary>
        [PropertyAttribute(ColumnType = "SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
        public virtual System.DateTimeOffset StartDate
        {
            get
            {
                return _startDate;
            }
			set
            {
                if (_startDate != value)
                {
                    _startDate = value;
                    NotifyPropertyChanged("StartDate");
                }
            }
        }

        [BelongsToAttribute("TaskId", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true, Type = typeof(TaskConfiguration))]
        public virtual ITaskConfiguration Task
        {
            get
            {
                return _task;
            }
			set
            {
                SetTask(value, SetOptions.Default);
            }
        }

		#endregion Properties



		#region Related Objects

        /// <summary>
        /// Works like the lock version: the old task's ExecutionLogs loses this log and the new
        /// task's gains it, unless Bidirectional is False. Because that collection cascades
        /// AllDeleteOrphan, removing a log from a task's list also marks it for deletion there.
        /// </summary>
        public virtual void SetTask(ITaskConfiguration value, SetOptions options)
        {
            // Casting to object forces a reference comparison and skips the overloaded ==
            // operators.
            if ((object)_task != (object)value)
            {
                ITaskConfiguration previous = _task;
                _task = value;
                if (options.Bidirectional != BooleanOrDefault.False)
                {
                    ITaskExecutionLog self = this;
                    if (previous != null && previous.ExecutionLogs.Contains(self))
                    {
                        previous.ExecutionLogs.Remove(self);
                    }
                    if (value != null && !value.ExecutionLogs.Contains(self))
                    {
                        value.ExecutionLogs.Add(self);
                    }
                }
                NotifyPropertyChanged("Task");
            }
        }

		#endregion Related Objects

		#region Equality Operators
		/// <summary>
		/// Same equality scheme as the other entities: EntityReferenceEquals backs both Equals and
		/// ==.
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
		/// Picked only when both operands are typed as TaskExecutionLogBase or a subclass;
		/// comparisons through ITaskExecutionLog stay plain reference comparisons.
		/// </summary>
		public static bool operator ==(TaskExecutionLogBase a, TaskExecutionLogBase b)
		{
            return EntityHelper.EntityReferenceEquals(a, b);
		}

		public static bool operator !=(TaskExecutionLogBase a, TaskExecutionLogBase b)
		{
			return !(a == b);
		}
		#endregion Equality Operators
    }
}
