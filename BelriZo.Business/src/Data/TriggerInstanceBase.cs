/*
 * Holds a persisted trigger: its name, enabled flag, last completion time, an ordered list of
 * processor instances and a capped JSON history of execution logs. Processor add and remove events
 * keep each processor's Trigger reference pointing back here, and the same list is exposed to
 * Pleasant.Processing through a cached casting wrapper. The history is stored as one JSON string
 * with the newest entry first, so AddExecutionLog and UpdateLastExecutionLog each deserialize,
 * edit and re-serialize the whole list. YieldsFor walks the processors in order to work out which
 * data type reaches a given processor.
 */
namespace BelriZo.Business.Data
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Castle.ActiveRecord;
	using Newtonsoft.Json;
	using Pleasant.Processing;
	using SelviTia.Support;
	using SelviTia.Support.UserTypes;
	using SelviTia.Support.Wpf;
	using System.Runtime.Serialization.Formatters;

	public abstract class TriggerInstanceBase : ModellerRecordBase, ITriggerInstance, Pleasant.Processing.ITriggerInstance
	{
		public const string EnabledProperty = "Enabled";
		public const string ExecutionHistoryDataProperty = "ExecutionHistoryData";
		public const string LastCompletedDateProperty = "LastCompletedDate";
		public const string NameProperty = "Name";
		public const string ProcessorsProperty = "Processors";

		private bool _enabled;
		private string _executionHistoryData;
		private DateTimeOffset? _lastCompletedDate;
		private string _name;
		private AutomaticObservableCollection<BelriZo.Business.Data.IProcessorInstance> _processors;
		private CastingObservableListWrapper<Pleasant.Processing.IProcessorInstance, BelriZo.Business.Data.IProcessorInstance> pleasantProcessingProcessors;

		/// <summary>
		/// The starting type that YieldsFor folds through the processors; each concrete subclass
		/// supplies it.
		/// </summary>
		public abstract Type TriggerDataType { get; }

		public abstract TriggerFormat Format { get; }

		public abstract Type TriggerInstanceType { get; }

		/// <summary>
		/// Handlers are wired before the partial-class initializer runs, so processors added during
		/// initialization get their Trigger set.
		/// </summary>
		public TriggerInstanceBase()
		{
			this._processors = new AutomaticObservableCollection<BelriZo.Business.Data.IProcessorInstance>(new ObservableList<BelriZo.Business.Data.IProcessorInstance>());
			this._processors.ItemAdded += this.ProcessorsItemAdded;
			this._processors.ItemRemoved += this.ProcessorsItemRemoved;
			PartialClassInitializer<TriggerInstanceBase>.Initialize(this);
		}

		[Property(ColumnType = "Boolean", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
		public virtual bool Enabled
		{
			get { return this._enabled; }
			set
			{
				if (this._enabled != value)
				{
					this._enabled = value;
					NotifyPropertyChanged(EnabledProperty);
				}
			}
		}

		[Property(ColumnType = "StringClob", Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string ExecutionHistoryData
		{
			get { return this._executionHistoryData; }
			set
			{
				if (this._executionHistoryData != value)
				{
					this._executionHistoryData = value;
					NotifyPropertyChanged(ExecutionHistoryDataProperty);
				}
			}
		}

		[Property(ColumnType = "SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support", Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual DateTimeOffset? LastCompletedDate
		{
			get { return this._lastCompletedDate; }
			set
			{
				if (this._lastCompletedDate != value)
				{
					this._lastCompletedDate = value;
					NotifyPropertyChanged(LastCompletedDateProperty);
				}
			}
		}

		/// <summary>
		/// The mapping declares this column as not-null and unique.
		/// </summary>
		[Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true, Unique = true)]
		public virtual string Name
		{
			get { return this._name; }
			set
			{
				if (this._name != value)
				{
					this._name = value;
					NotifyPropertyChanged(NameProperty);
				}
			}
		}

		private IObservableList<BelriZo.Business.Data.IProcessorInstance> ProcessorsInternal
		{
			get { return this._processors.List; }
			set { this._processors.List = value; }
		}

		/// <summary>
		/// Mapped as a list indexed on CallOrder, so processor order is persisted; AllDeleteOrphan
		/// deletes a processor removed from this list when the trigger is saved.
		/// </summary>
		[HasMany(typeof(ProcessorInstance), Cascade = ManyRelationCascadeEnum.AllDeleteOrphan, ColumnKey = "TriggerId", CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Lazy = true, OptimisticLock = false, RelationType = RelationType.List, Index = "CallOrder", CollectionType = typeof(ObservableListType<BelriZo.Business.Data.IProcessorInstance>))]
		public virtual IObservableList<BelriZo.Business.Data.IProcessorInstance> Processors
		{
			get { return this._processors; }
		}

		/// <summary>
		/// Pleasant.Processing sees the same processors through a wrapper created on first access
		/// and then cached, so repeated reads return one wrapper over the live list.
		/// </summary>
		IObservableList<Pleasant.Processing.IProcessorInstance> Pleasant.Processing.ITriggerInstance.Processors
		{
			get
			{
				return this.pleasantProcessingProcessors ?? (this.pleasantProcessingProcessors = new CastingObservableListWrapper<Pleasant.Processing.IProcessorInstance, BelriZo.Business.Data.IProcessorInstance>(this.Processors));
			}
		}

		/// <summary>
		/// Adding a processor points its Trigger here and removing it clears that reference; the
		/// cast needs the runtime type to be TriggerInstance.
		/// </summary>
		private void ProcessorsItemAdded(BelriZo.Business.Data.IProcessorInstance item)
		{
			item.Trigger = (TriggerInstance)this;
		}

		private void ProcessorsItemRemoved(BelriZo.Business.Data.IProcessorInstance item)
		{
			item.Trigger = null;
		}

		public override bool Equals(object obj)
		{
			return EntityHelper.EntityReferenceEquals(this, obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static bool operator ==(TriggerInstanceBase a, TriggerInstanceBase b)
		{
			return EntityHelper.EntityReferenceEquals(a, b);
		}

		public static bool operator !=(TriggerInstanceBase a, TriggerInstanceBase b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Null or empty data gives an empty sequence. TypeNameHandling.All embeds each entry's
		/// concrete type name, which is what lets the interface-typed IExecutionLog entries be
		/// rebuilt, so these settings must match those in SerializeExecutionHistory.
		/// </summary>
		public virtual IEnumerable<IExecutionLog> GetExecutionHistory()
		{
			if (string.IsNullOrEmpty(ExecutionHistoryData))
			{
				return Enumerable.Empty<IExecutionLog>();
			}
			else
			{
				return JsonConvert.DeserializeObject<IEnumerable<IExecutionLog>>(ExecutionHistoryData, new JsonSerializerSettings
				{
					TypeNameHandling = TypeNameHandling.All,
					TypeNameAssemblyFormat = FormatterAssemblyStyle.Simple,
				});
			}
		}

		/// <summary>
		/// The newest log goes at index 0 and the list is capped at five. With five entries stored,
		/// the last (oldest) one is dropped to leave four, then the new log is inserted, giving
		/// five again.
		/// </summary>
		public virtual void AddExecutionLog(IExecutionLog log)
		{
			var history = this.GetExecutionHistory().ToList();
			while (history.Count >= 5)
			{
				history.RemoveAt(history.Count - 1);
			}

			history.Insert(0, log);
			this.SerializeExecutionHistory(history);
		}

		/// <summary>
		/// Replaces the newest entry at index 0 in place; an empty history has nothing to replace,
		/// so it throws InvalidOperationException.
		/// </summary>
		public virtual void UpdateLastExecutionLog(IExecutionLog log)
		{
			var history = this.GetExecutionHistory().ToList();
			if (!history.Any())
			{
				throw new InvalidOperationException("Unable to update last entry, none exists.");
			}

			history[0] = log;
			this.SerializeExecutionHistory(history);
		}

		/// <summary>
		/// Writes through the ExecutionHistoryData property, so a changed string raises its change
		/// notification.
		/// </summary>
		protected virtual void SerializeExecutionHistory(IEnumerable<IExecutionLog> history)
		{
			this.ExecutionHistoryData = JsonConvert.SerializeObject(history, new JsonSerializerSettings
			{
				TypeNameHandling = TypeNameHandling.All,
				TypeNameAssemblyFormat = FormatterAssemblyStyle.Simple,
			});
		}

		/// <summary>
		/// Folds TriggerDataType through each processor before stopAt. For processors A, B and C
		/// with stopAt C, the result is B's YieldsFor of A's YieldsFor of TriggerDataType. If
		/// stopAt is null or not in the list, every processor is applied. The object casts force a
		/// reference comparison instead of any overloaded ==.
		/// </summary>
		public virtual Type YieldsFor(Pleasant.Processing.IProcessorInstance stopAt)
		{
			var result = this.TriggerDataType;
			foreach (var processor in this.Processors.TakeWhile((p) => (object)p != (object)stopAt))
			{
				result = ((Pleasant.Processing.IProcessorInstance)processor).Instance.YieldsFor(result);
			}

			return result;
		}

		/// <summary>
		/// Marked with the PartialClassInitializer attribute; it makes triggers start out enabled.
		/// </summary>
		[PartialClassInitializer]
		public virtual void Initialize()
		{
			this.Enabled = true;
		}
	}
}
