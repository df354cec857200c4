/*
 * Persists one pairing of a server name with a key hash string as an entity, with both columns
 * required to be non-null. Setters store into their fields and raise a named change notice only on
 * a real change. The field-level mapping lets loaded rows bypass the setters. Unlike the setting
 * and mail records, it exposes no audit members.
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

	public abstract class SshServerKeyHashBase : ModellerRecordBase, ISshServerKeyHash {
		#region Class Data

		public const string ServerKeyHashProperty = "ServerKeyHash";
		public const string ServerNameProperty = "ServerName";

		#endregion // Class Data
		#region Instance Data

		/// <summary>
		/// Both fields start null in a new object, and the NotNull mapping makes them required
		/// columns, so they need values before the record is saved.
		/// </summary>
		private string _serverKeyHash;
		private string _serverName;

		#endregion // Instance Data
		#region Constructors

		public SshServerKeyHashBase() {
			PartialClassInitializer<SshServerKeyHashBase>.Initialize(this);
		}

		#endregion // Constructors
		#region Persistent Properties

		/// <summary>
		/// Gets or sets the server key hash.
		/// </summary>
		/// <value>
		/// The server key hash.
		/// </value>
		[PropertyAttribute(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
		public virtual string ServerKeyHash {
			get { return _serverKeyHash; }
			set {
				if (_serverKeyHash == value) return;
				_serverKeyHash = value;
				NotifyPropertyChanged(ServerKeyHashProperty);
			}
		}
		
		/// <summary>
		/// Gets or sets the name of the server.
		/// </summary>
		/// <value>
		/// The name of the server.
		/// </value>
		[PropertyAttribute(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
		public virtual string ServerName {
			get { return _serverName; }
			set {
				// Strings compare by value, so reassigning the same server name raises no notice.
				if (_serverName == value) return;
				_serverName = value;
				NotifyPropertyChanged(ServerNameProperty);
			}
		}

		#endregion // Persistent Properties
		#region Associations

		#endregion // Associations
		#region Object Overrides

		/// <summary>
		/// Equals and == use the same helper, which keeps them in agreement, while GetHashCode
		/// comes from the base class instead.
		/// </summary>
		public override bool Equals(object obj) {
			return EntityHelper.EntityReferenceEquals(this, obj);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public static bool operator ==(SshServerKeyHashBase a, SshServerKeyHashBase b) {
			return EntityHelper.EntityReferenceEquals(a, b);
		}

		public static bool operator !=(SshServerKeyHashBase a, SshServerKeyHashBase b) {
			return !(a == b);
		}

		#endregion // Object Overrides
		#region ISshServerKeyHash

		#endregion // ISshServerKeyHash
	} // class
} // namespace
