using SelviTia.Support;
using System.Collections.Generic;
using Castle.ActiveRecord;
using System;
using Pleasant.Watchers;

namespace Pleasant.Processing.Database
{
	/// <summary>
	/// A configuration for an action to take as part of some task.
	/// </summary>
	public abstract partial class TaskActionConfigurationBase : ModellerRecordBase, ITaskActionConfiguration
	{
		public TaskActionConfigurationBase() : base()
		{
			PartialClassInitializer<TaskActionConfigurationBase>.Initialize(this);
		}

		// Fields

		private string _parametersSerialized;
		private string _processorParameterTypeName;
		private string _processorTypeName;
		private ITaskConfiguration _task;

		/// <summary>
		/// The serialized data containing the parameters for the processor.
		/// </summary>
		[Castle.ActiveRecord.PropertyAttribute(ColumnType = "StringClob", Access = Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string ParametersSerialized
		{
			get
			{
				return _parametersSerialized;
			}
			set
			{
				if (_parametersSerialized != value)
				{
					_parametersSerialized = value;
					NotifyPropertyChanged("ParametersSerialized");
				}
			}
		}

		/// <summary>
		/// The assembly qualified type name of the serialized processor parameter.
		/// </summary>
		[Castle.ActiveRecord.PropertyAttribute(ColumnType = "String", Access = Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string ProcessorParameterTypeName
		{
			get
			{
				return _processorParameterTypeName;
			}
			set
			{
				if (_processorParameterTypeName != value)
				{
					_processorParameterTypeName = value;
					NotifyPropertyChanged("ProcessorParameterTypeName");
				}
			}
		}

		/// <summary>
		/// Assembly name qualified type name of the IProcessor implementation.
		/// </summary>
		[Castle.ActiveRecord.PropertyAttribute(NotNull = true, ColumnType = "String", Access = Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string ProcessorTypeName
		{
			get
			{
				return _processorTypeName;
			}
			set
			{
				if (_processorTypeName != value)
				{
					_processorTypeName = value;
					NotifyPropertyChanged("ProcessorTypeName");
				}
			}
		}

		[Castle.ActiveRecord.BelongsToAttribute("TaskId", Type = typeof(TaskConfiguration), Access = Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore)]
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
		/// Advanced method used to set the property.
		/// </summary>
		public virtual void SetTask(ITaskConfiguration value, SetOptions options)
		{
			// Reassigning the same task instance is a no-op and raises no notification.
			if (!object.ReferenceEquals(_task, value))
			{
				ITaskConfiguration oldValue = _task;
				_task = value;
				// Unless bidirectional syncing is explicitly turned off, the action is moved
				// between the old and new task's Actions lists so both sides of the association
				// stay consistent.
				if (options.Bidirectional != BooleanOrDefault.False)
				{
					// The Contains checks stop the loop that would otherwise happen when the
					// collection itself calls back into SetTask.
					if (oldValue != null && oldValue.Actions.Contains(this))
					{
						oldValue.Actions.Remove(this);
					}
					if (value != null && !value.Actions.Contains(this))
					{
						value.Actions.Add(this);
					}
				}
				NotifyPropertyChanged("Task");
			}
		}

		public override bool Equals(object obj)
		{
			// Equality is entity identity rather than field values, and the == operators use the
			// same rule so both forms agree.
			return EntityHelper.EntityReferenceEquals(this, obj);
		}

		public override int GetHashCode()
		{
			// The hash code comes from the base class and does not follow the id, so it stays
			// stable when an id is assigned on save.
			return base.GetHashCode();
		}

		public static bool operator ==(TaskActionConfigurationBase a, TaskActionConfigurationBase b)
		{
			return EntityHelper.EntityReferenceEquals(a, b);
		}

		public static bool operator !=(TaskActionConfigurationBase a, TaskActionConfigurationBase b)
		{
			return !(a == b);
		}
	}

	/// <summary>
	/// A configuration for an action to take as part of some task.
	/// </summary>
	public partial class TaskActionConfiguration : TaskActionConfigurationBase
	{
	}
}
