using Castle.ActiveRecord;
using MelveTec;
using Pleasant.Watchers;
using SelviTia.Support;
using System;
using System.ComponentModel;

namespace BelriZo.Data
{
	/// <summary>
	/// A Model which generates a base class for records with manually assigned ids in the BelriZo domain.
	/// </summary>
	public abstract class AssignedIdRecordBaseBase : IAssignedIdRecordBase, INotifyPropertyChanged 
	{
		
			
		/// <summary>Gets the name of the <see cref="AssignedIdRecordBase.Id" /> property.</summary>
		public const string IdProperty = "Id";
		
			
		/// <summary>Gets the name of the <see cref="AssignedIdRecordBase.RecordState" /> property.</summary>
		public const string RecordStateProperty = "RecordState";
		
			
		/// <summary>Gets the name of the <see cref="AssignedIdRecordBase.RecordVersion" /> property.</summary>
		public const string RecordVersionProperty = "RecordVersion";
		
		/// <summary>Backing field for the <see cref="AssignedIdRecordBase.Id" /> property.</summary>
		private Guid _id;
		
		/// <summary>Backing field for the <see cref="AssignedIdRecordBase.RecordState" /> property.</summary>
		private RecordState _recordState;
		
		/// <summary>Backing field for the <see cref="AssignedIdRecordBase.RecordVersion" /> property.</summary>
		private int _recordVersion;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="AssignedIdRecordBaseBase"/> class.
		/// </summary>
		public AssignedIdRecordBaseBase()
		{
			// Passes this class's own type rather than GetType(). Each derived base class makes
			// its own call with its own type.
			PartialClassInitializer.Initialize(typeof(AssignedIdRecordBaseBase), this);
		}
		
			
		/// <summary>Gets or sets the Id.</summary>
		        [PrimaryKey(PrimaryKeyType.Assigned, Access=PropertyAccess.FieldCamelcaseUnderscore, ColumnType="Guid")]
		public virtual Guid Id
		{
			get
			{
				return _id;
			}
			set
			{
				// Id is an assigned key that NHibernate never generates, so it must be set before
				// the record is first saved. Setting an equal value raises no change event.
				if (_id != value)
				{
					_id = value;
					NotifyPropertyChanged(IdProperty);
				}
			}
		}
		
			
		/// <summary>Gets or sets the RecordState.</summary>
		        [Property(Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true)]
		public virtual RecordState RecordState
		{
			get
			{
				return _recordState;
			}
			set
			{
				// Mapped NotNull, so the stored state column always has a value.
				if (_recordState != value)
				{
					_recordState = value;
					NotifyPropertyChanged(RecordStateProperty);
				}
			}
		}
		
			
		/// <summary>Gets or sets the RecordVersion.</summary>
		        [Version(Access=PropertyAccess.FieldCamelcaseUnderscore, Type="Int32")]
		public virtual int RecordVersion
		{
			get
			{
				return _recordVersion;
			}
			set
			{
				// This is NHibernate's version column for optimistic concurrency. NHibernate
				// increments it on each update, and an update carrying a stale value fails.
				// Setting it by hand changes what the next update is checked against.
				if (_recordVersion != value)
				{
					_recordVersion = value;
					NotifyPropertyChanged(RecordVersionProperty);
				}
			}
		}
		
		
		/// <summary>
		/// Indicates that INotifyPropertyChanged.PropertyChanged has changed.
		/// </summary>
		public virtual event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Notifies the watchers that the property information has changed.
		/// </summary>
		/// <param name="information">The information.</param>
		protected virtual void NotifyPropertyChanged(string information)
		{
			// With no subscribers, nothing is raised and no event args are allocated.
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(information));
			}
		}	
	}
}
