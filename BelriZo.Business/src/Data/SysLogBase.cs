/*
 * Stores the target for forwarding log messages to a syslog server: facility, host, port and an
 * on/off flag. Facility is an enum from the SyslogNet client library. The column defaults declared
 * in the mapping apply to the database schema, not to a newly constructed object. Setters change
 * their field and raise the matching notice only on a real change.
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
	using SyslogNet.Client;

	public abstract class SysLogBase : ModellerRecordBase, ISysLog {
		#region Class Data

		public const string FacilityProperty = "Facility";
		public const string HostProperty = "Host";
		public const string IsEnabledProperty = "IsEnabled";
		public const string PortProperty = "Port";

		#endregion // Class Data
		#region Instance Data

		/// <summary>
		/// A new object holds the facility enum's zero value, a null host, false and port 0 until
		/// these are assigned or loaded. The mapping defaults of Localhost, False and 514 describe
		/// only the columns.
		/// </summary>
		private Facility _facility;
		private string _host;
		private bool _isEnabled;
		private short _port;

		#endregion // Instance Data
		#region Constructors

		public SysLogBase() {
			PartialClassInitializer<SysLogBase>.Initialize(this);
		}

		#endregion // Constructors
		#region Persistent Properties

		/// <summary>
		/// Gets or sets the facility.
		/// </summary>
		[PropertyAttribute(Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
		public virtual Facility Facility {
			// The mapping gives no ColumnType here, so the column type is taken from the Facility
			// enum type.
			get { return _facility; }
			set {
				if (_facility == value) return;
				_facility = value;
				NotifyPropertyChanged(FacilityProperty);
			}
		}
		
		/// <summary>
		/// Gets or sets the host.
		/// </summary>
		[PropertyAttribute(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true, Default="Localhost")]
		public virtual string Host {
			get { return _host; }
			set {
				if (_host == value) return;
				_host = value;
				NotifyPropertyChanged(HostProperty);
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether this instance is enabled.
		/// </summary>
		/// <value>(+/-)Is <i>enabled</i>; <c>default is false</c></value>
		[PropertyAttribute(ColumnType = "Boolean", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true, Default="False")]
		public virtual bool IsEnabled {
			get { return _isEnabled; }
			set {
				if (_isEnabled == value) return;
				_isEnabled = value;
				NotifyPropertyChanged(IsEnabledProperty);
			}
		}
		
		/// <summary>
		/// Gets or sets the port.
		/// </summary>
		/// <value>Port number; <c>default is 514</c></value>
		[PropertyAttribute(ColumnType = "Int16", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true, Default="514")]
		public virtual short Port {
			// Int16 holds -32768 to 32767, so the usual syslog port 514 fits, while any port above
			// 32767 cannot be held in this property.
			get { return _port; }
			set {
				if (_port == value) return;
				_port = value;
				NotifyPropertyChanged(PortProperty);
			}
		}

		#endregion // Persistent Properties
		#region Associations

		#endregion // Associations
		#region Object Overrides

		/// <summary>
		/// Equals and == share the helper, and != negates ==.
		/// </summary>
		public override bool Equals(object obj) {
			return EntityHelper.EntityReferenceEquals(this, obj);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public static bool operator ==(SysLogBase a, SysLogBase b) {
			return EntityHelper.EntityReferenceEquals(a, b);
		}

		public static bool operator !=(SysLogBase a, SysLogBase b) {
			return !(a == b);
		}

		#endregion // Object Overrides
		#region ISysLog

		#endregion // ISysLog
	} // class
} // namespace
