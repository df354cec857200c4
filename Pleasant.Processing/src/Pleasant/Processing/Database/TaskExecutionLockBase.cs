/*
 * Represents a lock record with no persisted data of its own, bound to one task configuration
 * through the non-null TaskId column. Changing Task keeps both sides consistent: the lock leaves
 * the old task's Locks and joins the new one's, unless the caller asks for a one-sided change.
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
    public abstract class TaskExecutionLockBase :
        ModellerRecordBase
, 
		ITaskExecutionLock
		
    {

		#region Declarations		
		
        /// <summary>
        /// NHibernate writes this field directly on load, which bypasses SetTask and its collection
        /// updates.
        /// </summary>
        private ITaskConfiguration _task;

		#endregion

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

        /// <summary>
        /// Example: moving a lock from task A to task B removes it from A.Locks, adds it to B.Locks
        /// and raises one Task notice; assigning the same task again does nothing. If Bidirectional
        /// is False, only the field changes and both collections stay untouched.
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
                    ITaskExecutionLock self = this;
                    // The Contains checks keep the round trip through the task's collection events
                    // from removing or adding the lock twice.
                    if (previous != null && previous.Locks.Contains(self))
                    {
                        previous.Locks.Remove(self);
                    }
                    if (value != null && !value.Locks.Contains(self))
                    {
                        value.Locks.Add(self);
                    }
                }
                NotifyPropertyChanged("Task");
            }
        }

#pragma warning disable 612
		public TaskExecutionLockBase()
		{
            PartialClassInitializer<TaskExecutionLockBase>.Initialize(this);
		}
#pragma warning restore 612

		#region Equality Operators
		public override bool Equals(object obj)
		{
            return EntityHelper.EntityReferenceEquals(this, obj);
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		
		public static bool operator ==(TaskExecutionLockBase a, TaskExecutionLockBase b)
		{
            return EntityHelper.EntityReferenceEquals(a, b);
		}

		public static bool operator !=(TaskExecutionLockBase a, TaskExecutionLockBase b)
		{
			return !(a == b);
		}
		#endregion Equality Operators
    }
}
