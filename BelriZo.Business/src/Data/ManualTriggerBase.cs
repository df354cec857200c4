/*
 * Maps a manual trigger to its own joined table, storing the trigger class as a type-name string
 * and building a live trigger from it on demand. Both ActualTriggerType and TriggerInstance
 * resolve that string on every read, and assigning ActualTriggerType goes through the virtual
 * TriggerType setter, so subclass checks still apply.
 */
using System;
using Pleasant.Processing;
using Pleasant.Activation;
using Castle.ActiveRecord;
using SelviTia.Support;
using Pleasant.Processing.Triggers;
using Pleasant.Extensions;

namespace BelriZo.Business.Data
{
    public abstract class ManualTriggerBase : TriggerInstance, IManualTrigger
    {
        public ManualTriggerBase()
        {
            PartialClassInitializer<ManualTriggerBase>.Initialize
                (this);
        }
              
		/// <summary>
		/// Shares its primary key with the joined base table.
		/// </summary>
		[JoinedKey]
        public override Guid Id
        {
            get { return base.Id; }
            set { base.Id = value; }
        }
		
		public const string TriggerTypeProperty = "TriggerType";
		private string _triggerType;		
        /// <summary>
        /// Field access lets ActiveRecord loads write _triggerType directly, skipping change
        /// notification and any override's checks.
        /// </summary>
        [Property(Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, ColumnType="String")]
        public virtual string TriggerType
        {
            get { return _triggerType; }
            set 
            {                
                if (_triggerType != value)
                {
                    _triggerType = value;
                    NotifyPropertyChanged(TriggerTypeProperty);
                }              
            }
        }
		
        public override Type TriggerDataType
        {
            // Resolves to the TriggerInstance property below, so each read activates a new trigger
            // and throws when TriggerType is empty.
            get { return TriggerInstance.DataType; }
        }

        public override TriggerFormat Format
        {
            get { return TriggerFormat.Manual; }
        }

        public override Type TriggerInstanceType
        {
            get { return typeof(IManualTrigger); }
        }

        public virtual Pleasant.Processing.ITrigger TriggerInstance
        {
            get { 
                    if (String.IsNullOrEmpty(TriggerType))
                    {
                        throw new Exception("ManualTrigger type not set");
                    }
                    // Requires a public parameterless constructor.
                    return (Pleasant.Processing.ITrigger)Activator.CreateInstance(ActualTriggerType);
                }
        }

        public virtual Type ActualTriggerType
        {
            get {
                    return Type.GetType(TriggerType); 
                }
            set 
            {
                TriggerType = value.SimpleAssemblyQualifiedName();
            }
        }   
    } // ManualTriggerBase
} // BelriZo.Business.Data
