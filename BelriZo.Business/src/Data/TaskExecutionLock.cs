/*
 * Defines the persisted execution lock record, whose only mapped data is a non-null reference to
 * its owning task stored in TaskId. Setting Task goes through SetTask, which by default also moves
 * the lock from the old task's Locks to the new task's. The Pleasant.Processing.Database interface
 * members forward to the same property and method after a cast.
 */
#pragma warning disable 0108

using System;
using System.Collections.Generic;
using System.Linq;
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

namespace BelriZo.Business.Data
{
	///<summary>
	/// Base class for a persisted record.
	/// <seealso cref="BelriZo.Business.Data.TaskExecutionLock" />
	///</summary>
	public abstract class TaskExecutionLockBase : ModellerRecordBase, ITaskExecutionLock, Pleasant.Processing.Database.ITaskExecutionLock
	{
		private ITaskConfiguration _task;
		
		///<summary>
		/// Identifies the Task property.
		/// <seealso cref="BelriZo.Business.Data.TaskExecutionLock.Task" />
		///</summary>
		public const string TaskProperty = "Task";
		
		///<summary>
		/// Constructor.
		///</summary>
		public TaskExecutionLockBase()
		: base() 
		{
			SelviTia.Support.PartialClassInitializer<TaskExecutionLockBase>.Initialize(this);
		}
		
		[global::Castle.ActiveRecord.BelongsToAttribute(
		"TaskId"
		, Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore
		, NotNull=true
		, Type=typeof(TaskConfiguration)
		)]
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
		
		Pleasant.Processing.Database.ITaskConfiguration Pleasant.Processing.Database.ITaskExecutionLock.Task
		{
			get
			{
				return Task;
			}
			set
			{
				// The value must also implement this assembly's ITaskConfiguration, or the cast
				// throws.
				Task = (ITaskConfiguration) value;
			}
		}
		
		public virtual void SetTask(ITaskConfiguration value, SetOptions options)
		{
			if ( _task != value )
			{
				// The new task is stored before either collection is touched. When the Locks
				// handler assigns Task back to this same task, the equality check above makes
				// SetTask return at once, which ends the round trip.
				var _temp = _task;
				_task = value;
				// Only an explicit False skips the collection updates; Default and any other value
				// keep both sides in step.
				if ( options.Bidirectional != SelviTia.Support.BooleanOrDefault.False )
				{
					// The Contains checks stop the task's Locks handlers and this method from
					// removing or adding the same lock twice.
					if ( _temp != null && _temp.Locks.Contains(this) )
					{
						_temp.Locks.Remove(this);
					}
					if ( value != null && ! value.Locks.Contains(this) )
					{
						value.Locks.Add(this);
					}
				}
				NotifyPropertyChanged(TaskProperty);
			}
		}
		
		public virtual void SetTask(Pleasant.Processing.Database.ITaskConfiguration value, SetOptions options)
		{
			SetTask((ITaskConfiguration) value, options);
		}
		
		public override bool Equals(object obj)
		{
			return SelviTia.Support.EntityHelper.EntityReferenceEquals(this, obj);
		}
		
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		
		public static bool operator ==(TaskExecutionLockBase a, TaskExecutionLockBase b)
		{
			return SelviTia.Support.EntityHelper.EntityReferenceEquals(a, b);
		}
		
		public static bool operator !=(TaskExecutionLockBase a, TaskExecutionLockBase b)
		{
			return !(a == b);
		}
		
	}
	
	///<summary>
	/// Represents a persisted <see cref="BelriZo.Business.Data.TaskExecutionLock"/> record with
	/// no retrieval strategy specified.
	///</summary>
	[global::Castle.ActiveRecord.ActiveRecordAttribute(
	Lazy=true
	)]
	public class TaskExecutionLock : TaskExecutionLockBase
	{
		///<summary>
		/// Constructor.
		///</summary>
		public TaskExecutionLock()
		: base() 
		{
		}
		
	}
}
#pragma warning restore 0108
