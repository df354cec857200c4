/*
 * Holds the outgoing mail server settings as a persisted entity: two enable flags, sender address,
 * host, port and login. Every property stores into its field and raises a change notice only when
 * the value actually changes. The ActiveRecord mapping goes through the fields, so rows loaded
 * from the database raise no notices. Equality goes through the entity helper, and the audit
 * members report the record's Id and its Username.
 */
namespace BelriZo.Business.Data {
	using System;
	using System.Linq;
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

	public abstract class SmtpConfigBase : ModellerRecordBase, ISmtpConfig, IAuditNamed {
		#region Class Data

		/// <summary>
		/// Each constant equals its property's name and is the argument given to
		/// NotifyPropertyChanged in that property's setter.
		/// </summary>
		public const string EnabledProperty = "Enabled";
		public const string EnableSslProperty = "EnableSsl";
		public const string FromProperty = "From";
		public const string HostProperty = "Host";
		public const string PasswordProperty = "Password";
		public const string PortProperty = "Port";
		public const string UsernameProperty = "Username";

		#endregion // Class Data
		#region Instance Data

		private bool _enabled;
		private bool _enableSsl;
		private string _from;
		private string _host;
		private string _password;
		/// <summary>
		/// Port is nullable so that an unset port can be held. Its Int32 column is not marked
		/// NotNull, unlike the two boolean flags.
		/// </summary>
		private int? _port;
		private string _username;

		#endregion // Instance Data
		#region Constructors

		/// <summary>
		/// A new instance starts with both flags false and all strings and the port null, then runs
		/// the generic initializer for this type.
		/// </summary>
		public SmtpConfigBase() {
			PartialClassInitializer<SmtpConfigBase>.Initialize(this);
		}

		#endregion // Constructors
		#region Persistent Properties

		/// <summary>
		/// Gets or sets the enable value.
		/// </summary>
		/// <value>The enable value.</value>
		[PropertyAttribute(ColumnType = "Boolean", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
		public virtual bool Enabled {
			get { return _enabled; }
			set {
				if (_enabled == value) return;
				_enabled = value;
				NotifyPropertyChanged(EnabledProperty);
			}
		}
		
		/// <summary>
		/// Gets or sets the enable SSL value.
		/// </summary>
		/// <value>The enable SSL value.</value>
		[PropertyAttribute(ColumnType = "Boolean", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
		public virtual bool EnableSsl {
			get { return _enableSsl; }
			set {
				if (_enableSsl == value) return;
				_enableSsl = value;
				NotifyPropertyChanged(EnableSslProperty);
			}
		}
		
		/// <summary>
		/// Gets or sets the from address.
		/// </summary>
		/// <value>From Address.</value>
		[PropertyAttribute(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string From {
			get { return _from; }
			set {
				if (_from == value) return;
				_from = value;
				NotifyPropertyChanged(FromProperty);
			}
		}
		
		/// <summary>
		/// Gets or sets the host name.
		/// </summary>
		/// <value>Host address or name.</value>
		[PropertyAttribute(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string Host {
			get { return _host; }
			set {
				if (_host == value) return;
				_host = value;
				NotifyPropertyChanged(HostProperty);
			}
		}
		
		/// <summary>
		/// Gets or sets the password.
		/// </summary>
		/// <value>The password.</value>
		[PropertyAttribute(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string Password {
			get { return _password; }
			set {
				if (_password == value) return;
				_password = value;
				NotifyPropertyChanged(PasswordProperty);
			}
		}
		
		/// <summary>
		/// Gets or sets the port.
		/// </summary>
		/// <value>The port.</value>
		[PropertyAttribute(ColumnType = "Int32", Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual int? Port {
			get { return _port; }
			set {
				// Nullable ints compare by value. Null against null counts as equal and returns
				// early. Null against 25, or 25 against 587, counts as a change and raises the
				// notice.
				if (_port == value) return;
				_port = value;
				NotifyPropertyChanged(PortProperty);
			}
		}
		
		/// <summary>
		/// Gets or sets the username.
		/// </summary>
		/// <value>The username.</value>
		[PropertyAttribute(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string Username {
			get { return _username; }
			set {
				if (_username == value) return;
				_username = value;
				NotifyPropertyChanged(UsernameProperty);
			}
		}

		#endregion // Persistent Properties
		#region Associations

		#endregion // Associations
		#region Object Overrides

		/// <summary>
		/// Equals and the == operator both defer to the same helper, so the two always agree; != is
		/// just the negation of ==.
		/// </summary>
		public override bool Equals(object obj) {
			return EntityHelper.EntityReferenceEquals(this, obj);
		}

		/// <summary>
		/// The hash code comes from the base class rather than the helper. A change to equality or
		/// to hashing needs the other kept in step for use in dictionaries and sets.
		/// </summary>
		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public static bool operator ==(SmtpConfigBase a, SmtpConfigBase b) {
			return EntityHelper.EntityReferenceEquals(a, b);
		}

		public static bool operator !=(SmtpConfigBase a, SmtpConfigBase b) {
			return !(a == b);
		}

		#endregion // Object Overrides
		#region ISmtpConfig

		#endregion // ISmtpConfig
		#region ModellerRecordBase Implementation

		/// <seealso cref="Guid"/>
		public virtual Guid AuditId { get { return Id; } }

		/// <seealso cref="EntityBase.AuditName"/>
		public virtual string AuditName { get { return Username; } }

		#endregion // ModellerRecordBase Implementation
	} // class
} // namespace
