/*
 * Defines the persisted user preferences record: a language string, an optional starting folder
 * option and a many-to-many list of favourite credential objects. Favourites are stored in the
 * UserPreferencesCredentialObject join table as an id bag, with each row getting its own GuidComb
 * Id. The add and remove handlers mirror every change into the credential object's
 * UserPreferences, so both sides of the relation stay in step in memory.
 */
#pragma warning disable 0108

using System;
using System.Collections.Generic;
using System.Linq;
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
	/// <seealso cref="BelriZo.Business.Data.UserPreferences" />
	///</summary>
	public abstract class UserPreferencesBase : ModellerRecordBase, IUserPreferences
	{
		private global::System.String _language;
		/// <summary>
		/// Nullable, and stored as the enum member's name through the enum string type in
		/// BelriZo.Model.cs.
		/// </summary>
		private global::System.Nullable<StartingFolderOptions> _startingFolder;
		
		///<summary>
		/// Identifies the Language property.
		/// <seealso cref="BelriZo.Business.Data.UserPreferences.Language" />
		///</summary>
		public const string LanguageProperty = "Language";
		///<summary>
		/// Identifies the StartingFolder property.
		/// <seealso cref="BelriZo.Business.Data.UserPreferences.StartingFolder" />
		///</summary>
		public const string StartingFolderProperty = "StartingFolder";
		///<summary>
		/// Identifies the Favourites property.
		/// <seealso cref="BelriZo.Business.Data.UserPreferences.Favourites" />
		///</summary>
		public const string FavouritesProperty = "Favourites";
		
		///<summary>
		/// Constructor.
		///</summary>
		public UserPreferencesBase()
		: base() 
		{
			// The list and its handlers are set up before the partial-class initializer runs.
			_favourites = new AutomaticObservableCollection<ICredentialObject>(new ObservableList<ICredentialObject>());
			_favourites.ItemAdded += FavouritesItemAdded;
			_favourites.ItemRemoved += FavouritesItemRemoved;
			SelviTia.Support.PartialClassInitializer<UserPreferencesBase>.Initialize(this);
		}
		
		[global::Castle.ActiveRecord.PropertyAttribute( 
		ColumnType="String"
		, Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string Language
		{
			get
			{
				return _language;
			}
			set
			{
				if ( _language != value )
				{
					_language = value;
					NotifyPropertyChanged(LanguageProperty);
				}
			}
		}
		
		[global::Castle.ActiveRecord.PropertyAttribute( 
		ColumnType="BelriZo.Business.Data.BelriZoModelEnumStringUserTypeStartingFolderOptions, BelriZo.Business"
		, Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual System.Nullable<StartingFolderOptions> StartingFolder
		{
			get
			{
				return _startingFolder;
			}
			set
			{
				if ( _startingFolder != value )
				{
					_startingFolder = value;
					NotifyPropertyChanged(StartingFolderProperty);
				}
			}
		}
		
		private AutomaticObservableCollection<ICredentialObject> _favourites;
		
		private IObservableList<ICredentialObject> FavouritesInternal
		{
			get
			{
				return _favourites.List;
			}
			set
			{
				// Replaces the inner list while keeping the wrapper and the Favourites handlers in
				// place.
				_favourites.List = value;
			}
		}
		
		///<summary>
		/// Gets or sets the set of related <see cref="BelriZo.Business.Data.CredentialObject" /> instances.
		///</summary>
		[global::Castle.ActiveRecord.HasAndBelongsToManyAttribute( 
		typeof(CredentialObject)
		, Table="UserPreferencesCredentialObject"
		, ColumnKey="UserPreferencesId"
		, ColumnRef="CredentialObjectId"
		, CollectionType=typeof(ObservableIdentifierBagType<ICredentialObject>)
		, Lazy=true
		, CustomAccess="BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business"
		, RelationType=global::Castle.ActiveRecord.RelationType.IdBag
		, OptimisticLock=false
		)]
		[global::Castle.ActiveRecord.CollectionIDAttribute( global::Castle.ActiveRecord.CollectionIDType.GuidComb, "Id", "Guid")]
		public virtual IObservableList<ICredentialObject> Favourites
		{
			// This side is not marked inverse, so join rows are written from this list, and no
			// cascade is set: credential objects must be saved on their own.
			get
			{
				return _favourites;
			}
		}
		
		private void FavouritesItemAdded(ICredentialObject item)
		{
			// The Contains check stops the handlers on the two sides from adding each other again
			// when the credential object mirrors the change back.
			if ( ! item.UserPreferences.Contains(this) )
			{
				item.UserPreferences.Add(this);
			}
		}
		
		private void FavouritesItemRemoved(ICredentialObject item)
		{
			// Removes this record from the other side only if it is still there, so a mirrored
			// removal ends after one step.
			if ( item.UserPreferences.Contains(this) )
			{
				item.UserPreferences.Remove(this);
			}
		}
		
		public override bool Equals(object obj)
		{
			return SelviTia.Support.EntityHelper.EntityReferenceEquals(this, obj);
		}
		
		public override int GetHashCode()
		{
			// The hash code comes from the base record type while Equals uses the entity helper.
			return base.GetHashCode();
		}
		
		public static bool operator ==(UserPreferencesBase a, UserPreferencesBase b)
		{
			// This operator applies only when both operands are typed as UserPreferencesBase or a
			// subclass; comparisons through IUserPreferences stay reference comparisons.
			return SelviTia.Support.EntityHelper.EntityReferenceEquals(a, b);
		}
		
		public static bool operator !=(UserPreferencesBase a, UserPreferencesBase b)
		{
			return !(a == b);
		}
	}
	
	///<summary>
	/// Represents a persisted <see cref="BelriZo.Business.Data.UserPreferences"/> record with
	/// no retrieval strategy specified.
	///</summary>
	[global::Castle.ActiveRecord.ActiveRecordAttribute(
	Lazy=true
	)]
	public class UserPreferences : UserPreferencesBase
	{
		///<summary>
		/// Constructor.
		///</summary>
		public UserPreferences()
		: base() 
		{
		}
		
	}
}
#pragma warning restore 0108
