/*
 * Persistent entity for one action within a task configuration: a required processor type name, an
 * optional parameter type name, serialized parameters and an owning task. Setting Task keeps the
 * task's Actions list in step. It also implements the Pleasant.Processing.Database
 * ITaskActionConfiguration explicitly. That interface's Task property and its SetTask overload
 * cast to the local ITaskConfiguration and forward, so both routes share one sync path.
 */
using Castle.ActiveRecord;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using System;
using System.Collections.Generic;

namespace BelriZo.Business.Data
{
	[ActiveRecord(Lazy=true)]
	public class TaskActionConfiguration
		: TaskActionConfigurationBase
	{
	}

	public abstract class TaskActionConfigurationBase
		: ModellerRecordBase, ITaskActionConfiguration
	{
		
		private String _parametersSerialized;
		private String _processorParameterTypeName;
		private String _processorTypeName;
		private ITaskConfiguration _task;
		
		public TaskActionConfigurationBase() 
		: base()
		{
			PartialClassInitializer<TaskActionConfigurationBase>.Initialize(this);
		}		
		
		public const String ParametersSerializedProperty = "ParametersSerialized";
		/// <summary>
		/// Opaque text in a CLOB column. Nothing here parses it or checks it against
		/// ProcessorParameterTypeName.
		/// </summary>
		[Property(ColumnType="StringClob", Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual String ParametersSerialized
		{ 
			get {
				return _parametersSerialized;
			}
			set {
				if (_parametersSerialized != value)
				{
					_parametersSerialized = value;
					NotifyPropertyChanged(ParametersSerializedProperty);
				}
			}
		 }
		
		public const String ProcessorParameterTypeNameProperty = "ProcessorParameterTypeName";
		[Property(ColumnType="String", Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual String ProcessorParameterTypeName
		{ 
			get {
				return _processorParameterTypeName;
			}
			set {
				if (_processorParameterTypeName != value)
				{
					_processorParameterTypeName = value;
					NotifyPropertyChanged(ProcessorParameterTypeNameProperty);
				}
			}
		 }
		
		public const String ProcessorTypeNameProperty = "ProcessorTypeName";
		/// <summary>
		/// NotNull is enforced by the database at flush, not by the setter.
		/// </summary>
		[Property(ColumnType="String", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull=true)]
		public virtual String ProcessorTypeName
		{ 
			get {
				return _processorTypeName;
			}
			set {
				if (_processorTypeName != value)
				{
					_processorTypeName = value;
					NotifyPropertyChanged(ProcessorTypeNameProperty);
				}
			}
		 }
		
		public const String TaskProperty = "Task";
		[BelongsTo("TaskId", Access = PropertyAccess.FieldCamelcaseUnderscore, Type=typeof(TaskConfiguration))]
		public virtual ITaskConfiguration Task
		{ 
			get {
				return _task;
			}
			set {
				SetTask(value, SetOptions.Default);
			}
		}
		/// <summary>
		/// Unless Bidirectional is explicitly False, moves this from the old task's Actions to the
		/// new task's, using Contains checks to avoid duplicate entries.
		/// </summary>
		public virtual void SetTask(ITaskConfiguration value, SetOptions options)
		{
			if (_task != value)
			{
				var oldValue = _task;
				_task = value;
				if (!(options.Bidirectional == BooleanOrDefault.False))
				{
					if (oldValue != null && oldValue.Actions.Contains((TaskActionConfiguration)this))
					{
						oldValue.Actions.Remove((TaskActionConfiguration)this);
					}
					if (value != null && !value.Actions.Contains((TaskActionConfiguration)this))
					{
						value.Actions.Add((TaskActionConfiguration)this);
					}
				}
				NotifyPropertyChanged(TaskProperty);
			}
		}
		
		/// <summary>
		/// The getter compiles only because the local ITaskConfiguration converts implicitly to the
		/// external one. The setter's cast throws InvalidCastException for a task that implements
		/// only the external interface, while null passes through.
		/// </summary>
		Pleasant.Processing.Database.ITaskConfiguration Pleasant.Processing.Database.ITaskActionConfiguration.Task {
			get { return this.Task; }
			set { this.Task = (ITaskConfiguration)value; }
		}
		/// <summary>
		/// The cast makes overload resolution pick the local-typed SetTask, so this forwards once
		/// instead of calling itself.
		/// </summary>
		public virtual void SetTask(Pleasant.Processing.Database.ITaskConfiguration value, SetOptions options)
		{
			SetTask((ITaskConfiguration)value, options);
		}
		
		public override bool Equals(object obj)
		{
			return EntityHelper.EntityReferenceEquals(this, obj);
		}
		
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		
		/// <summary>
		/// Shares Equals' helper so == and Equals agree for base-typed operands.
		/// </summary>
		public static bool operator ==(TaskActionConfigurationBase a, TaskActionConfigurationBase b)
		{
			return EntityHelper.EntityReferenceEquals(a, b);
		}
		
		public static bool operator !=(TaskActionConfigurationBase a, TaskActionConfigurationBase b)
		{
			return !(a == b);
		}
	}
}
