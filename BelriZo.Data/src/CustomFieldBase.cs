using Pleasant;

using System;
using Castle.ActiveRecord;

using SelviTia.Support;
using SelviTia.Support.Wpf;

namespace BelriZo.Data
{
	/// <summary>
	/// Defines an abstract base class for CustomField records.
	/// </summary>
	public abstract class CustomFieldBase : ModellerRecordBase, ICustomField
	{
		/// <summary>
		/// The "Name" property name.
		/// </summary>
		public const string NameProperty = "Name";
	
		/// <summary>
		/// The "Value" property name.
		/// </summary>
		public const string ValueProperty = "Value";

		#region Member Fields

		private string _name;
		private byte[] _value;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="CustomFieldBase"/> class.
		/// </summary>
		public CustomFieldBase()
		{
			PartialClassInitializer.Initialize(typeof(CustomFieldBase), this);
		}

		#region Public Properties

		/// <summary>
		/// Gets/sets the Name property value.
		/// </summary>
		[Property(ColumnType = "String",
			Access = PropertyAccess.FieldLowercaseUnderscore, NotNull = true)]
		public virtual string Name
		{
			get
			{
				return _name;
			}
			set
			{
				// String == compares text, so assigning the same name raises no notification.
				if(_name != value)
				{
					_name = value;
					NotifyPropertyChanged(NameProperty);
				}
			}
		}

		/// <summary>
		/// Gets/sets the Value property value.
		/// </summary>
		[Property(ColumnType = "BinaryBlob",
			Access = PropertyAccess.FieldLowercaseUnderscore)]
		public virtual byte[] Value
		{
			get
			{
				return _value;
			}
			// For byte[], != compares references, not contents. A new array with identical bytes
			// still raises a notification, while editing the current array in place raises none.
			set
			{
				if(_value != value)
				{
					_value = value;
					NotifyPropertyChanged(ValueProperty);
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
		/// Defines the operator == for the <see cref="T:CustomFieldBase"/> type.
		/// </summary>
		public static bool operator==(CustomFieldBase a, CustomFieldBase b)
		{
			return EntityHelper.EntityReferenceEquals(a, b);
		}

		/// <summary>
		/// Defines the operator != for the <see cref="T:CustomFieldBase"/> type.
		/// </summary>
		public static bool operator!=(CustomFieldBase a, CustomFieldBase b)
		{
			return !(a == b);
		}
	}
}
