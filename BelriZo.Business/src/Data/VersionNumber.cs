/*
 * Defines a persisted record holding a single version number string, mapped to a nullable text
 * column. As with the other records, the setter raises a change notification only when the value
 * differs. Equals and the == and != operators go through the shared entity reference helper, while
 * the hash code comes from the base record type.
 */
#pragma warning disable 0108

using System;
using EntityAction = SelviTia.Support.EntityAction;
using ForeignKeyMutabilityOptions = SelviTia.Support.ForeignKeyMutabilityOptions;
using MethodChaining = SelviTia.Support.MethodChaining;
using BeltaTor.Model;
using SetOptions = SelviTia.Support.SetOptions;
using Pleasant.Templating;
using Pleasant.Watchers;
using Pleasant.VirtualFileSystem;
using Pleasant.Processing.Database;
using SelviTia.Support.Wpf;

namespace BelriZo.Business.Data
{
	///<summary>
	/// Base class for a persisted record.
	/// <seealso cref="BelriZo.Business.Data.VersionNumber" />
	///</summary>
	public abstract class VersionNumberBase : ModellerRecordBase, IVersionNumber
	{
		private global::System.String _versionNumber;
		
		///<summary>
		/// Identifies the VersionNumber property.
		/// <seealso cref="BelriZo.Business.Data.VersionNumber.VersionNumber" />
		///</summary>
		public const string VersionNumberProperty = "VersionNumber";
		
		///<summary>
		/// Constructor.
		///</summary>
		public VersionNumberBase()
		: base() 
		{
			// Runs after base construction, once the record is otherwise ready.
			SelviTia.Support.PartialClassInitializer<VersionNumberBase>.Initialize(this);
		}
		
		[global::Castle.ActiveRecord.PropertyAttribute( 
		ColumnType="String"
		, Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string VersionNumber
		{
			get
			{
				return _versionNumber;
			}
			set
			{
				// The ordinal string inequality means that only a real change of text, including
				// to or from null, raises the notification.
				if ( _versionNumber != value )
				{
					_versionNumber = value;
					NotifyPropertyChanged(VersionNumberProperty);
				}
			}
		}
		
		public override bool Equals(object obj)
		{
			return SelviTia.Support.EntityHelper.EntityReferenceEquals(this, obj);
		}
		
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		
		/// <summary>
		/// This operator applies only when both operands are typed as VersionNumberBase or a
		/// subclass; comparisons through IVersionNumber stay reference comparisons.
		/// </summary>
		public static bool operator ==(VersionNumberBase a, VersionNumberBase b)
		{
			return SelviTia.Support.EntityHelper.EntityReferenceEquals(a, b);
		}
		
		public static bool operator !=(VersionNumberBase a, VersionNumberBase b)
		{
			return !(a == b);
		}
		
	}
	
	///<summary>
	/// Represents a persisted <see cref="BelriZo.Business.Data.VersionNumber"/> record with
	/// no retrieval strategy specified.
	///</summary>
	[global::Castle.ActiveRecord.ActiveRecordAttribute(
	Lazy=true
	)]
	public class VersionNumber : VersionNumberBase
	{
		///<summary>
		/// Constructor.
		///</summary>
		public VersionNumber()
		: base() 
		{
		}
		
	}
}
#pragma warning restore 0108
