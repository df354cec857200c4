/*
 * Persisted name/value field attached to a credential object. It holds a field type stored as a
 * string by a custom user type, a required name, a large-text value that may be null, and the
 * owning credential object. The owner setter keeps that object's CustomFields list in step with
 * this reference, and equality goes through EntityHelper like the other entities.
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

	public abstract partial class CustomFieldBase: ModellerRecordBase, ICustomField
	{
		CustomFieldType _FieldType;
		string _Name;
		string _Value;
		ICredentialObject _CredentialObject;
		public const string FieldTypeProperty = "FieldType";
		public const string NameProperty = "Name";
		public const string ValueProperty = "Value";
		public const string CredentialObjectProperty = "CredentialObject";
		public CustomFieldBase()
		{
			PartialClassInitializer<CustomFieldBase>.Initialize(this);
		}

		[Property(ColumnType = "BelriZo.Business.Data.BelriZoModelEnumStringUserTypeCustomFieldType, BelriZo.Business", Access = PropertyAccess.AlwaysValid, NotNull = true)]
		public virtual CustomFieldType FieldType
		{
			get { return _FieldType; }
			set
			{
				if (_FieldType != value)
				{
					_FieldType = value;
					NotifyPropertyChanged(FieldTypeProperty);
				}
			}
		}

		[Property(ColumnType = "String", Access = PropertyAccess.AlwaysValid, NotNull = true)]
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
		/// StringClob without NotNull, so the value may be null, unlike Name.
		/// </summary>
		[Property(ColumnType = "StringClob", Access = PropertyAccess.AlwaysValid)]
		public virtual string Value
		{
			get { return _Value; }
			set
			{
				if (_Value != value)
				{
					_Value = value;
					NotifyPropertyChanged(ValueProperty);
				}
			}
		}

		[BelongsTo("CredentialObjectId", Type = typeof(CredentialObject), Access = PropertyAccess.AlwaysValid)]
		public virtual ICredentialObject CredentialObject
		{
			get { return _CredentialObject; }
			set
			{
				SetCredentialObject(value, SetOptions.Default);
			}
		}

		public virtual void SetCredentialObject(ICredentialObject value, SetOptions options)
		{
			if (!object.ReferenceEquals(_CredentialObject, value))
			{
				// The field is set before the lists change. Unless Bidirectional is False, this
				// field is removed from the previous object's CustomFields and added to the new
				// one's, and Contains guards prevent a second entry. Passing null only detaches it
				// from the old object.
				var backup = _CredentialObject;
				_CredentialObject = value;
				if (options.Bidirectional != BooleanOrDefault.False)
				{
					if ((backup != null) && (backup.CustomFields.Contains((ICustomField) this)))
					{
						backup.CustomFields.Remove((ICustomField) this);
					}
					if ((value != null) && (!value.CustomFields.Contains((ICustomField) this)))
					{
						value.CustomFields.Add((ICustomField) this);
					}
				}
				NotifyPropertyChanged(CredentialObjectProperty);
			}
		}
		/// <summary>
		/// Entity identity from EntityHelper, not plain reference identity, decides equality for
		/// Equals and both operators.
		/// </summary>
		public override bool Equals(object obj)
		{
			return EntityHelper.EntityReferenceEquals(this, obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static bool operator ==(CustomFieldBase a, CustomFieldBase b)
		{
			return EntityHelper.EntityReferenceEquals(a, b);
		}

		public static bool operator !=(CustomFieldBase a, CustomFieldBase b)
		{
			return !(a == b);
		}
	}
}
