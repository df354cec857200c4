/*
 * Defines the persisted record of one task execution, with a start date, an optional completion
 * date, an error flag, a serialized entries text and a non-null owning task. Setting Task goes
 * through SetTask, which by default also moves the log between the old and new tasks'
 * ExecutionLogs. Because that collection is mapped AllDeleteOrphan, a log taken out of its task's
 * list is deleted on flush. The Pleasant.Processing.Database interface members forward here after
 * a cast.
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
	/// <seealso cref="BelriZo.Business.Data.TaskExecutionLog" />
	///</summary>
	public abstract class TaskExecutionLogBase : ModellerRecordBase, ITaskExecutionLog, Pleasant.Processing.Database.ITaskExecutionLog
	{
		/// <summary>
		/// Both dates are mapped through the same DateTimeOffset user type from the support
		/// library. Only the completion date may be null.
		/// </summary>
		private global::System.Nullable<global::System.DateTimeOffset> _completeDate;
		private global::System.String _entriesSerialized;
		private global::System.Boolean _hasError;
		private global::System.DateTimeOffset _startDate;
		private ITaskConfiguration _task;
		
		///<summary>
		/// Identifies the CompleteDate property.
		/// <seealso cref="BelriZo.Business.Data.TaskExecutionLog.CompleteDate" />
		///</summary>
		public const string CompleteDateProperty = "CompleteDate";
		///<summary>
		/// Identifies the EntriesSerialized property.
		/// <seealso cref="BelriZo.Business.Data.TaskExecutionLog.EntriesSerialized" />
		///</summary>
		public const string EntriesSerializedProperty = "EntriesSerialized";
		///<summary>
		/// Identifies the HasError property.
		/// <seealso cref="BelriZo.Business.Data.TaskExecutionLog.HasError" />
		///</summary>
		public const string HasErrorProperty = "HasError";
		///<summary>
		/// Identifies the StartDate property.
		/// <seealso cref="BelriZo.Business.Data.TaskExecutionLog.StartDate" />
		///</summary>
		public const string StartDateProperty = "StartDate";
		///<summary>
		/// Identifies the Task property.
		/// <seealso cref="BelriZo.Business.Data.TaskExecutionLog.Task" />
		///</summary>
		public const string TaskProperty = "Task";
		
		///<summary>
		/// Constructor.
		///</summary>
		public TaskExecutionLogBase()
		: base() 
		{
			SelviTia.Support.PartialClassInitializer<TaskExecutionLogBase>.Initialize(this);
		}
		
		[global::Castle.ActiveRecord.PropertyAttribute( 
		ColumnType="SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support"
		, Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual System.Nullable<global::System.DateTimeOffset> CompleteDate
		{
			get
			{
				return _completeDate;
			}
			set
			{
				if ( _completeDate != value )
				{
					_completeDate = value;
					NotifyPropertyChanged(CompleteDateProperty);
				}
			}
		}
		
		/// <summary>
		/// StringClob maps to a large text column, so the serialized entries are not limited to an
		/// ordinary string column's length.
		/// </summary>
		[global::Castle.ActiveRecord.PropertyAttribute( 
		ColumnType="StringClob"
		, Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string EntriesSerialized
		{
			get
			{
				return _entriesSerialized;
			}
			set
			{
				if ( _entriesSerialized != value )
				{
					_entriesSerialized = value;
					NotifyPropertyChanged(EntriesSerializedProperty);
				}
			}
		}
		
		[global::Castle.ActiveRecord.PropertyAttribute( 
		ColumnType="Boolean"
		, Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore
		, NotNull=true)]
		public virtual bool HasError
		{
			get
			{
				return _hasError;
			}
			set
			{
				if ( _hasError != value )
				{
					_hasError = value;
					NotifyPropertyChanged(HasErrorProperty);
				}
			}
		}
		
		/// <summary>
		/// Non-null column; a log that was never given a start date keeps the default
		/// DateTimeOffset value.
		/// </summary>
		[global::Castle.ActiveRecord.PropertyAttribute( 
		ColumnType="SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support"
		, Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore
		, NotNull=true)]
		public virtual global::System.DateTimeOffset StartDate
		{
			get
			{
				return _startDate;
			}
			set
			{
				if ( _startDate != value )
				{
					_startDate = value;
					NotifyPropertyChanged(StartDateProperty);
				}
			}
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
		
		Pleasant.Processing.Database.ITaskConfiguration Pleasant.Processing.Database.ITaskExecutionLog.Task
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
				// The new task is stored before either collection is touched. When
				// ExecutionLogsItemAdded assigns Task back to this same task, the equality check
				// above makes SetTask return without another add.
				var _temp = _task;
				_task = value;
				// Only an explicit False leaves the tasks' ExecutionLogs unchanged. With False,
				// removing from the old task does not happen, so that task's orphan rule never
				// sees the log leave.
				if ( options.Bidirectional != SelviTia.Support.BooleanOrDefault.False )
				{
					// Removing the log from the old task's list fires that task's removal handler,
					// which sets Task to null again. Callers that move a log between tasks should
					// check Task afterwards.
					if ( _temp != null && _temp.ExecutionLogs.Contains(this) )
					{
						_temp.ExecutionLogs.Remove(this);
					}
					if ( value != null && ! value.ExecutionLogs.Contains(this) )
					{
						value.ExecutionLogs.Add(this);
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
		
		public static bool operator ==(TaskExecutionLogBase a, TaskExecutionLogBase b)
		{
			return SelviTia.Support.EntityHelper.EntityReferenceEquals(a, b);
		}
		
		public static bool operator !=(TaskExecutionLogBase a, TaskExecutionLogBase b)
		{
			return !(a == b);
		}
		
	}
	
	///<summary>
	/// Represents a persisted <see cref="BelriZo.Business.Data.TaskExecutionLog"/> record with
	/// no retrieval strategy specified.
	///</summary>
	[global::Castle.ActiveRecord.ActiveRecordAttribute(
	Lazy=true
	)]
	public class TaskExecutionLog : TaskExecutionLogBase
	{
		///<summary>
		/// Constructor.
		///</summary>
		public TaskExecutionLog()
		: base() 
		{
		}
		
	}
}
#pragma warning restore 0108
