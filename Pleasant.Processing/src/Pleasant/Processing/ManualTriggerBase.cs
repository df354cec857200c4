/*
 * Base for manual triggers. It stores the trigger's type name in a non-null string column and
 * raises a change notification only when the value really changes. Each read of TriggerInstance
 * builds a fresh ITrigger from that name. ActualTriggerType converts between the stored string and
 * a Type.
 */
using System;
using Castle.ActiveRecord;
using Pleasant.Extensions;
using Pleasant.Processing.Triggers;
using SelviTia.Support;

namespace Pleasant.Processing
{
	public abstract class ManualTriggerBase : TriggerInstance, IManualTrigger
	{
		private string _triggerType;

		public ManualTriggerBase()
		{
			PartialClassInitializer<ManualTriggerBase>.Initialize(this);
		}

		/// <summary>
		/// JoinedKey makes this subclass's Id the key of its joined-table row under the
		/// TriggerInstance base.
		/// </summary>
		[JoinedKey]
		public override Guid Id
		{
			get { return base.Id; }
			set { base.Id = value; }
		}

		[Property(ColumnType = "String", NotNull = true, Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string TriggerType
		{
			get { return _triggerType; }
			set
			{
				if (_triggerType != value)
				{
					_triggerType = value;
					NotifyPropertyChanged("TriggerType");
				}
			}
		}

		public override Type TriggerDataType
		{
			// This builds a throwaway trigger instance just to read its DataType, so it throws
			// while TriggerType is unset.
			get { return this.TriggerInstance.DataType; }
		}

		public override TriggerFormat Format
		{
			get { return TriggerFormat.Manual; }
		}

		public override Type TriggerInstanceType
		{
			get { return typeof(IManualTrigger); }
		}

		public virtual ITrigger TriggerInstance
		{
			get
			{
				if (string.IsNullOrEmpty(TriggerType))
				{
					throw new Exception("ManualTrigger type not set");
				}
				return ((ITrigger)Activator.CreateInstance(ActualTriggerType));
			}
		}

		public virtual Type ActualTriggerType
		{
			get { return Type.GetType(TriggerType); }
			set { TriggerType = value.SimpleAssemblyQualifiedName(); }
		}
	}
}
