/*
 * Persists one key/value application setting as an entity. Each setter stores into its field and
 * raises a named change notice only when the value really changes. The mapping reads and writes
 * the fields directly, so loading a row raises no notices. Equality uses the entity helper, and
 * the audit members report the Id and the Key.
 */
namespace BelriZo.Business.Data {
	using System;
	using Castle.ActiveRecord;
	using Pleasant;
	using MelveTec;
	using BeltaTor;
	using BeltaTor.Model;
	using Pleasant.Processing;
	using Pleasant.Templating;
	using Pleasant.VirtualFileSystem;
	using Pleasant.Watchers;
	using SelviTia.Support;
	using SelviTia.Support.Wpf;

	/// <summary>
	/// Application settings
	/// </summary>
	public abstract class SettingBase : ModellerRecordBase, ISetting, IAuditNamed {
		#region Class Data

		/// <summary>
		/// These names are the arguments passed to NotifyPropertyChanged, so each must match its
		/// property's name for listeners bound by name.
		/// </summary>
		public const string KeyProperty = "Key";
		public const string ValueProperty = "Value";

		#endregion // Class Data
		#region Instance Data

		private string _key;
		private string _value;

		#endregion // Instance Data
		#region Constructors

		public SettingBase() {
			PartialClassInitializer<SettingBase>.Initialize(this);
		}

		#endregion // Constructors
		#region Persistent Properties

		/// <summary>
		/// Gets or sets the setting key
		/// </summary>
		[PropertyAttribute(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore, Unique = true)]
		public virtual string Key {
			get { return _key; }
			set {
				// Strings compare by value, so assigning "Theme" over "Theme" returns here and
				// raises no notice.
				if (_key == value) return;
				_key = value;
				NotifyPropertyChanged(KeyProperty);
			}
		}
		
		/// <summary>
		/// Gets or sets the setting value
		/// </summary>
		[PropertyAttribute(ColumnType = "StringClob", Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string Value {
			// StringClob maps Value to a large text column. Key is a plain string column marked
			// Unique, so no two rows may share a key.
			get { return _value; }
			set {
				if (_value == value) return;
				_value = value;
				NotifyPropertyChanged(ValueProperty);
			}
		}

		#endregion // Persistent Properties
		#region Associations

		#endregion // Associations
		#region Object Overrides

		public override bool Equals(object obj) {
			return EntityHelper.EntityReferenceEquals(this, obj);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public static bool operator ==(SettingBase a, SettingBase b) {
			return EntityHelper.EntityReferenceEquals(a, b);
		}

		public static bool operator !=(SettingBase a, SettingBase b) {
			return !(a == b);
		}

		#endregion // Object Overrides
		#region ISetting

		#endregion // ISetting
		#region ModellerRecordBase Implementation

		/// <seealso cref="Guid"/>
		public virtual Guid AuditId { get { return Id; } }

		/// <seealso cref="EntityBase.AuditName"/>
		public virtual string AuditName { get { return Key; } }

		#endregion // ModellerRecordBase Implementation
	} // class
} // namespace
