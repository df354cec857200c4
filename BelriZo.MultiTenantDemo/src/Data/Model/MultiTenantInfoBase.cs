/*
 * Abstract persisted base for tenant records that holds a creation time, database name, host, port
 * and SSH port. Each setter stores a value only when it differs from the current one, then raises
 * a change notification under the property's name. The mapping reads through the properties but
 * writes the underscore fields directly, so values loaded from the database raise no
 * notifications. Equals and both operators route through EntityHelper.EntityReferenceEquals.
 */
using System;
using SelviTia.Support;
using SelviTia.Support.UserTypes;
using Castle.ActiveRecord;

namespace BelriZo.MultiTenantDemo.Data.Model
{
	/// <summary>
	/// The class which all MultiTenantInfo classes derive from.
	/// </summary>
	public abstract class MultiTenantInfoBase : MelveTec.ModellerRecordBase, BelriZo.MultiTenantDemo.Data.Model.IMultiTenantInfo
	{
		private DateTimeOffset? _created;
		private string _databaseName;
		private string _host;
		private int? _port;
		private int? _sshPort;

		public MultiTenantInfoBase()
			: base()
		{
			SelviTia.Support.PartialClassInitializer<MultiTenantInfoBase>.Initialize(this);
		}

		/// <summary>
		/// The column goes through the named user type rather than a plain column type.
		/// </summary>
		[Property(ColumnType = "SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support", Access = PropertyAccess.NosetterCamelcaseUnderscore)]
		public virtual DateTimeOffset? Created
		{
			get
			{
				return this._created;
			}
			set
			{
				// Lifted nullable comparison: null to null counts as equal and raises nothing,
				// while null to any value counts as a change.
				if (this._created != value)
				{
					this._created = value;
					NotifyPropertyChanged("Created");
				}
			}
		}

		[Property(ColumnType = "String", Access = PropertyAccess.NosetterCamelcaseUnderscore)]
		public virtual string DatabaseName
		{
			get
			{
				return this._databaseName;
			}
			set
			{
				if (this._databaseName != value)
				{
					this._databaseName = value;
					// The string passed must match the property name exactly, or listeners
					// watching this property miss the change.
					NotifyPropertyChanged("DatabaseName");
				}
			}
		}

		[Property(ColumnType = "String", Access = PropertyAccess.NosetterCamelcaseUnderscore)]
		public virtual string Host
		{
			get
			{
				return this._host;
			}
			set
			{
				if (this._host != value)
				{
					this._host = value;
					NotifyPropertyChanged("Host");
				}
			}
		}

		[Property(ColumnType = "Int32", Access = PropertyAccess.NosetterCamelcaseUnderscore)]
		public virtual int? Port
		{
			get
			{
				return this._port;
			}
			set
			{
				// Changing null to 0 differs, so it stores and notifies.
				if (this._port != value)
				{
					this._port = value;
					NotifyPropertyChanged("Port");
				}
			}
		}

		[Property(ColumnType = "Int32", Access = PropertyAccess.NosetterCamelcaseUnderscore)]
		public virtual int? SshPort
		{
			get
			{
				return this._sshPort;
			}
			set
			{
				if (this._sshPort != value)
				{
					this._sshPort = value;
					NotifyPropertyChanged("SshPort");
				}
			}
		}
		public override bool Equals(object obj)
		{
			// Equals and == share one helper, so both give the same answer for the same pair.
			return EntityHelper.EntityReferenceEquals(this, obj);
		}
		
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		
		/// <summary>
		/// Overloaded equals operator.
		/// </summary>
		/// <param name="a">Left operand.</param>
		/// <param name="b">Right operand</param>
		/// <returns>True if equal.</returns>
		public static bool operator==(MultiTenantInfoBase a, MultiTenantInfoBase b)
		{
			return EntityHelper.EntityReferenceEquals(a, b);
		}
		
		/// <summary>
		/// Overloaded not-equals operator.
		/// </summary>
		/// <param name="a">Left operand.</param>
		/// <param name="b">Right operand</param>
		/// <returns>True if not equal.</returns>
		public static bool operator!=(MultiTenantInfoBase a, MultiTenantInfoBase b)
		{
			// Defined as the negation of ==, so the two operators never disagree.
			return !(a == b);
		}
	}
}
