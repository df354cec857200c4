#region usings

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters;
using Castle.ActiveRecord;
using Newtonsoft.Json;
using SelviTia.Support;
using SelviTia.Support.UserTypes;
using SelviTia.Support.Wpf;

#endregion

namespace Pleasant.Processing
{
    /// <summary>
    ///   Base implementation for any TriggerInstance
    /// </summary>
    public abstract class TriggerInstanceBase : ModellerRecordBase, ITriggerInstance
    {
        private bool _enabled;
        private string _executionHistoryData;
        private DateTimeOffset? _lastCompletedDate;
        private string _name;
        private AutomaticObservableCollection<IProcessorInstance> _processors;

        /// <summary>
        ///   Default Constructor
        /// </summary>
        public TriggerInstanceBase()
        {
            // The add and remove handlers are attached before the initializer runs, so any
            // processors added during initialization also get their Trigger set.
            _processors = new AutomaticObservableCollection<IProcessorInstance>(new ObservableList<IProcessorInstance>());
            _processors.ItemAdded += ProcessorsItemAdded;
            _processors.ItemRemoved += ProcessorsItemRemoved;

            PartialClassInitializer<TriggerInstanceBase>.Initialize(this);
        }


        /// <summary>
        ///   Whether the trigger is enabled.
        /// </summary>
        [Property(Access = PropertyAccess.NosetterLowerCamelcaseField, NotNull = true, ColumnType = "Boolean")]
        public virtual bool Enabled
        {
            get { return _enabled; }
            set
            {
                // The notification is raised only when the value actually changes.
                if (_enabled != value)
                {
                    _enabled = value;
                    NotifyPropertyChanged("Enabled");
                }
            }
        }

        /// <summary>
        ///   Serialized execution history.
        /// </summary>
        [Property(Access = PropertyAccess.NosetterLowerCamelcaseField, ColumnType = "StringClob")]
        public virtual string ExecutionHistoryData
        {
            get { return _executionHistoryData; }
            set
            {
                if (_executionHistoryData != value)
                {
                    _executionHistoryData = value;
                    NotifyPropertyChanged("ExecutionHistoryData");
                }
            }
        }

        /// <summary>
        ///   When the trigger last completed.
        /// </summary>
        [Property(Access = PropertyAccess.NosetterLowerCamelcaseField, ColumnType = "SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support")]
        public virtual DateTimeOffset? LastCompletedDate
        {
            get { return _lastCompletedDate; }
            set
            {
                if (_lastCompletedDate != value)
                {
                    _lastCompletedDate = value;
                    NotifyPropertyChanged("LastCompletedDate");
                }
            }
        }

        /// <summary>
        ///   The unique name of the trigger.
        /// </summary>
        [Property(Access = PropertyAccess.NosetterLowerCamelcaseField, NotNull = true, Unique = true, ColumnType = "String")]
        public virtual string Name
        {
            get { return _name; }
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
        /// Replacing the list here keeps the same wrapper and its add and remove handlers, so
        /// Processors stays the same object.
        /// </summary>
        private IObservableList<IProcessorInstance> ProcessorsInternal
        {
            get { return _processors.List; }
            set { _processors.List = value; }
        }

        /// <summary>
        /// Position in the list is stored as CallOrder and sets the run order. Removing a processor
        /// from the list deletes it when the trigger is saved.
        /// </summary>
        [HasMany(typeof(ProcessorInstance),
            Lazy = true, Index = "CallOrder", Cascade = ManyRelationCascadeEnum.AllDeleteOrphan, ColumnKey = "TriggerId", CustomAccess = "Pleasant.Processing.ProcessingModelInternalPropertyAccessor, Pleasant.Processing", OptimisticLock = false,
            RelationType = RelationType.List, CollectionType = typeof(ObservableListType<IProcessorInstance>))]
        public virtual IObservableList<IProcessorInstance> Processors
        {
            get { return _processors; }
        }

        #region ITriggerInstance Members

        /// <summary>
        ///   Create a TriggerData instance
        /// </summary>
        public abstract Type TriggerDataType { get; }

        /// <summary>
        ///   Get format of trigger
        /// </summary>
        public abstract TriggerFormat Format { get; }

        /// <summary>
        ///   Gets the base type of the associated instance.
        /// </summary>
        /// <returns> </returns>
        public abstract Type TriggerInstanceType { get; }

        #endregion

        private void ProcessorsItemAdded(IProcessorInstance item)
        {
            // This cast throws unless the concrete type derives from TriggerInstance. It keeps
            // each processor's back-reference in step with list membership.
            item.Trigger = (TriggerInstance)this;
        }

        private void ProcessorsItemRemoved(IProcessorInstance item)
        {
            item.Trigger = null;
        }

        /// <summary>
        ///   Determines whether the specified <see cref="object" /> is equal to the current
        ///   <see cref="object" />.
        /// </summary>
        /// <returns> true if the specified object  is equal to the current object; otherwise, false. </returns>
        /// <param name="obj"> The object to compare with the current object. </param>
        public override bool Equals(object obj)
        {
            return EntityHelper.EntityReferenceEquals(this, obj);
        }

        /// <summary>
        ///   Serves as a hash function for a particular type.
        /// </summary>
        /// <returns> A hash code for the current <see cref="object" />. </returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        ///   The equality operator.
        /// </summary>
        /// <param name="a"> The first TriggerInstance. </param>
        /// <param name="b"> The second TriggerInstance. </param>
        /// <returns> True if references are equal. </returns>
        public static bool operator ==(TriggerInstanceBase a, TriggerInstanceBase b)
        {
            return EntityHelper.EntityReferenceEquals(a, b);
        }

        /// <summary>
        ///   The inequality operator.
        /// </summary>
        /// <param name="a"> The first TriggerInstance. </param>
        /// <param name="b"> The second TriggerInstance. </param>
        /// <returns> True if references are not equal. </returns>
        public static bool operator !=(TriggerInstanceBase a, TriggerInstanceBase b)
        {
            // This reuses ==, so null operands are handled the same way in both operators.
            return !(a == b);
        }

        /// <summary>
        /// Get the history of executions.
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerable<IExecutionLog> GetExecutionHistory()
        {
            // Null or empty data means no runs are recorded.
            if (string.IsNullOrEmpty(ExecutionHistoryData))
            {
                return Enumerable.Empty<IExecutionLog>();
            }

            return JsonConvert.DeserializeObject<IEnumerable<IExecutionLog>>(ExecutionHistoryData,
                new JsonSerializerSettings
                    {
                        TypeNameHandling = TypeNameHandling.All,
                        TypeNameAssemblyFormat = FormatterAssemblyStyle.Simple
                    });
        }

        /// <summary>
        /// Add log to log history.
        /// </summary>
        /// <param name="log"></param>
        public virtual void AddExecutionLog(IExecutionLog log)
        {
            var history = GetExecutionHistory().ToList();

            // Keep up to 4 previous
            while (history.Count >= 5)
            {
                history.RemoveAt(history.Count - 1);    
            }

            history.Insert(0, log);

            SerializeExecutionHistory(history);
        }

        /// <summary>
        /// Update the last execution log.
        /// </summary>
        /// <param name="log"></param>
        public virtual void UpdateLastExecutionLog(IExecutionLog log)
        {
            var history = GetExecutionHistory().ToList();

            if (!history.Any())
            {
                // Cannot update last entry, it doesn't exist.
                throw new InvalidOperationException("Unable to update last entry, none exists.");
            }

            // The "last" entry is the most recent run, which AddExecutionLog always inserts at
            // index 0. An empty history throws rather than creating an entry.
            history[0] = log;

            SerializeExecutionHistory(history);
        }

        /// <summary>
        /// Serialize the execution history.
        /// </summary>
        /// <param name="history"></param>
        protected virtual void SerializeExecutionHistory(IEnumerable<IExecutionLog> history)
        {
            ExecutionHistoryData = JsonConvert.SerializeObject(history, new JsonSerializerSettings
                {
                    TypeNameHandling = TypeNameHandling.All,
                    TypeNameAssemblyFormat = FormatterAssemblyStyle.Simple
                });
        }

        /// <summary>
        ///   Gets the type that the processors chain yields for the specified processor.
        /// </summary>
        /// <param name="stopAt"> The stop at. </param>
        /// <returns> </returns>
        public virtual Type YieldsFor(IProcessorInstance stopAt)
        {
            Type yields = TriggerDataType;

            // The chain stops before stopAt, so stopAt's own conversion is not applied. If stopAt
            // is null or not in the list, every processor is applied. Each step's output type is
            // the next step's input, e.g. trigger data A, then A to B, then B to C, gives C.
            foreach (IProcessorInstance p in Processors.TakeWhile(p => p != stopAt))
            {
                yields = p.Instance.YieldsFor(yields);
            }

            return yields;
        }

        /// <summary>
        ///   Initializes the instance of the trigger.
        /// </summary>
        [PartialClassInitializer]
        public virtual void Initialize()
        {
            // A new trigger starts enabled.
            Enabled = true;
        }
    }
}
