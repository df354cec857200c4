using Pleasant;

using System;
using Castle.ActiveRecord;

using SelviTia.Support;
using SelviTia.Support.Wpf;

namespace BelriZo.Data
{
	/// <summary>
	/// Defines an abstract base class for MasterKey records.
	/// </summary>
	public abstract class MasterKeyBase : ModellerRecordBase, IMasterKey
	{
		/// <summary>
		/// The "MasterKey" property name.
		/// </summary>
		public const string MasterKeyProperty = "MasterKey";

		#region Member Fields

		private string _masterKey;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="MasterKeyBase"/> class.
		/// </summary>
		public MasterKeyBase()
		{
			PartialClassInitializer.Initialize(typeof(MasterKeyBase), this);
		}

		#region Public Properties

		/// <summary>
		/// Gets/sets the MasterKey property value.
		/// </summary>
		[Property(ColumnType = "StringClob",
			Access = PropertyAccess.FieldLowercaseUnderscore, NotNull = true)]
		public virtual string MasterKey
		{
			// StringClob stores the text as a large character column. NotNull means a record
			// cannot be saved while this is null.
			get
			{
				return _masterKey;
			}
			set
			{
				// String != compares text, so setting an identical key raises no change
				// notification.
				if(_masterKey != value)
				{
					_masterKey = value;
					NotifyPropertyChanged(MasterKeyProperty);
				}
			}
		}

		#endregion

		/// <summary>
		/// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
		/// </summary>
		public override bool Equals(object obj)
		{
			// Equals, == and != share one helper, so they always agree.
			return EntityHelper.EntityReferenceEquals(this, obj);
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Defines the operator == for the <see cref="T:MasterKeyBase"/> type.
		/// </summary>
		public static bool operator==(MasterKeyBase a, MasterKeyBase b)
		{
			return EntityHelper.EntityReferenceEquals(a, b);
		}

		/// <summary>
		/// Defines the operator != for the <see cref="T:MasterKeyBase"/> type.
		/// </summary>
		public static bool operator!=(MasterKeyBase a, MasterKeyBase b)
		{
			return !(a == b);
		}
	}
}
