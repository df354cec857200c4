/*
 * Persisted host entity that carries its own settings, a bag of credential objects scheduled on
 * it, the credential group that owns it and an optional password profile. The settings are
 * configuration JSON, a host type stored as a string by a custom user type, an enabled flag
 * defaulting to True, a name, a schedule string and a trigger Guid. Scalar setters store and raise
 * change notification only when the value differs. The ScheduledCredentialObjects events set each
 * object's ScheduledCredentialHost, and the owner setter moves the host between groups'
 * AllowedCredentialHosts lists. Equality goes through EntityHelper, and the audit members expose
 * Id and Name.
 */
using System;
using Pleasant;
using Pleasant.VirtualFileSystem;
using MelveTec;
using BeltaTor.Model;
using Pleasant.Security;
using Pleasant.Processing;
using Pleasant.Templating;
using SelviTia.Support.Wpf;
using Castle.ActiveRecord;
using NHibernate;
using NHibernate.Criterion;

namespace BelriZo.Business.Data
{
	using System;
	using System.Collections.Generic;
	using SelviTia.Support;
	using Pleasant;
	using Castle.ActiveRecord;

	public abstract partial class CredentialHostBase: ModellerRecordBase, ICredentialHost, IAuditNamed
	{
		/// <summary>
		/// Mapped as StringClob, a large-text column, and nullable since NotNull is not set.
		/// </summary>
		string _ConfigJson;
		CredentialHostType _HostType;
		bool _IsEnabled;
		string _Name;
		string _Schedule;
		Guid _TriggerId;
		readonly AutomaticObservableCollection<ICredentialObject> _ScheduledCredentialObjects;
		ICredentialGroup _OwnerCredentialGroup;
		IPasswordProfile _PasswordProfile;
		public const string ConfigJsonProperty = "ConfigJson";
		public const string HostTypeProperty = "HostType";
		public const string IsEnabledProperty = "IsEnabled";
		public const string NameProperty = "Name";
		public const string ScheduleProperty = "Schedule";
		public const string TriggerIdProperty = "TriggerId";
		public const string ScheduledCredentialObjectsProperty = "ScheduledCredentialObjects";
		public const string OwnerCredentialGroupProperty = "OwnerCredentialGroup";
		public const string PasswordProfileProperty = "PasswordProfile";
		public CredentialHostBase()
		{
			_ScheduledCredentialObjects = new AutomaticObservableCollection<ICredentialObject>(new ObservableList<ICredentialObject>());
			_ScheduledCredentialObjects.ItemAdded += ScheduledCredentialObjectsItemAdded;
			_ScheduledCredentialObjects.ItemRemoved += ScheduledCredentialObjectsItemRemoved;
			PartialClassInitializer<CredentialHostBase>.Initialize(this);
		}

		[Property(ColumnType = "StringClob", Access = PropertyAccess.AlwaysValid)]
		public virtual string ConfigJson
		{
			get { return _ConfigJson; }
			set
			{
				// String != compares contents, so assigning an equal string from another instance
				// raises no notification.
				if (_ConfigJson != value)
				{
					_ConfigJson = value;
					NotifyPropertyChanged(ConfigJsonProperty);
				}
			}
		}

		[Property(ColumnType = "BelriZo.Business.Data.BelriZoModelEnumStringUserTypeCredentialHostType, BelriZo.Business", Access = PropertyAccess.AlwaysValid, NotNull = true)]
		public virtual CredentialHostType HostType
		{
			get { return _HostType; }
			set
			{
				if (_HostType != value)
				{
					_HostType = value;
					NotifyPropertyChanged(HostTypeProperty);
				}
			}
		}

		/// <summary>
		/// The column default True applies to rows inserted without a value, while a new in-memory
		/// instance starts with the field false until it is set.
		/// </summary>
		[Property(ColumnType = "Boolean", Access = PropertyAccess.AlwaysValid, NotNull = true, Default="True")]
		public virtual bool IsEnabled
		{
			get { return _IsEnabled; }
			set
			{
				if (_IsEnabled != value)
				{
					_IsEnabled = value;
					NotifyPropertyChanged(IsEnabledProperty);
				}
			}
		}

		[Property(ColumnType = "String", Access = PropertyAccess.AlwaysValid)]
		public virtual string Name
		{
			get { return _Name; }
			set
			{
				if (_Name != value)
				{
					_Name = value;
					NotifyPropertyChanged(NameProperty);
				}
			}
		}

		/// <summary>
		/// NotNull, so a host must be given a schedule string before it can be saved.
		/// </summary>
		[Property(ColumnType = "String", Access = PropertyAccess.AlwaysValid, NotNull = true)]
		public virtual string Schedule
		{
			get { return _Schedule; }
			set
			{
				if (_Schedule != value)
				{
					_Schedule = value;
					NotifyPropertyChanged(ScheduleProperty);
				}
			}
		}

		[Property(ColumnType = "Guid", Access = PropertyAccess.AlwaysValid, NotNull = true)]
		public virtual Guid TriggerId
		{
			get { return _TriggerId; }
			set
			{
				if (_TriggerId != value)
				{
					_TriggerId = value;
					NotifyPropertyChanged(TriggerIdProperty);
				}
			}
		}

		/// <summary>
		/// Only the list inside the readonly wrapper is replaced, so the handlers attached in the
		/// constructor stay in place.
		/// </summary>
		IObservableList<ICredentialObject> ScheduledCredentialObjectsInternal
		{
			get { return _ScheduledCredentialObjects.List; }
			set { _ScheduledCredentialObjects.List = value; }
		}
		/// <summary>
		/// Inverse bag: the ScheduledCredentialHostId column is written from each object's
		/// ScheduledCredentialHost, which the handlers below set and clear.
		/// </summary>
		[HasMany(typeof(CredentialObject), ColumnKey = "ScheduledCredentialHostId", RelationType = RelationType.Bag, Inverse = true, Lazy = true, OptimisticLock = false, CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", CollectionType = typeof(ObservableBagType<ICredentialObject>))]
		public virtual IObservableList<ICredentialObject> ScheduledCredentialObjects
		{
			get { return _ScheduledCredentialObjects; }
		}
		[BelongsTo("OwnerCredentialGroupId", Type = typeof(CredentialGroup), Access = PropertyAccess.AlwaysValid)]
		public virtual ICredentialGroup OwnerCredentialGroup
		{
			get { return _OwnerCredentialGroup; }
			set
			{
				SetOwnerCredentialGroup(value, SetOptions.Default);
			}
		}
		[BelongsTo("PasswordProfileId", Type = typeof(PasswordProfile), Access = PropertyAccess.AlwaysValid)]
		public virtual IPasswordProfile PasswordProfile
		{
			get { return _PasswordProfile; }
			set
			{
				if (!object.ReferenceEquals(_PasswordProfile, value))
				{
					_PasswordProfile = value;
					NotifyPropertyChanged(PasswordProfileProperty);
				}
			}
		}

		void ScheduledCredentialObjectsItemAdded(ICredentialObject item)
		{
			// The cast requires the runtime instance to be a CredentialHost.
			item.ScheduledCredentialHost = ((CredentialHost) this);
		}

		void ScheduledCredentialObjectsItemRemoved(ICredentialObject item)
		{
			item.ScheduledCredentialHost = null;
		}

		public virtual void SetOwnerCredentialGroup(ICredentialGroup value, SetOptions options)
		{
			if (!object.ReferenceEquals(_OwnerCredentialGroup, value))
			{
				// Counterpart of CredentialGroupBase's AllowedCredentialHosts handlers. With the
				// field set first, a group handler calling back in returns at the reference check,
				// and the Contains guards keep the host listed at most once in each group.
				var backup = _OwnerCredentialGroup;
				_OwnerCredentialGroup = value;
				// Bidirectional False changes only this side and leaves both groups' lists as they
				// were.
				if (options.Bidirectional != BooleanOrDefault.False)
				{
					if ((backup != null) && (backup.AllowedCredentialHosts.Contains((ICredentialHost) this)))
					{
						backup.AllowedCredentialHosts.Remove((ICredentialHost) this);
					}
					if ((value != null) && (!value.AllowedCredentialHosts.Contains((ICredentialHost) this)))
					{
						value.AllowedCredentialHosts.Add((ICredentialHost) this);
					}
				}
				NotifyPropertyChanged(OwnerCredentialGroupProperty);
			}
		}

		/// <summary>
		/// Same as the PasswordProfile setter; there is no inverse list to update, so options is
		/// not read.
		/// </summary>
		public virtual void SetPasswordProfile(IPasswordProfile value, SetOptions options)
		{
			if (!object.ReferenceEquals(_PasswordProfile, value))
			{
				_PasswordProfile = value;
				NotifyPropertyChanged(PasswordProfileProperty);
			}
		}
		public override bool Equals(object obj)
		{
			// Equals and == both use EntityHelper.EntityReferenceEquals, so they agree on what
			// counts as the same entity.
			return EntityHelper.EntityReferenceEquals(this, obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Overloaded ==, so comparing two CredentialHostBase references, null included, goes
		/// through EntityHelper instead of plain reference identity.
		/// </summary>
		public static bool operator ==(CredentialHostBase a, CredentialHostBase b)
		{
			return EntityHelper.EntityReferenceEquals(a, b);
		}

		public static bool operator !=(CredentialHostBase a, CredentialHostBase b)
		{
			// Defined as the negation of == so the two operators always agree.
			return !(a == b);
		}
		/// <summary>
		/// Audit identity is the persisted Id; AuditName returns Name, which may be null since its
		/// column allows nulls.
		/// </summary>
		public virtual Guid AuditId
		{
			get { return Id; }
		}

		public virtual string AuditName
		{
			get { return Name; }
		}
	}
}
