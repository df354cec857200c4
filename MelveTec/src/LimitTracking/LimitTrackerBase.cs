/*
 * Persistent base for a limit tracker. It holds an Id, an indexed Hash, a large-text Key and the
 * owning side of a many-to-many link to limit-remaining records. Its observable LimitRemainings
 * list copies each add or remove onto the other record's LimitTrackers list, and that type copies
 * back, so both ends agree. Increment turns the linked records' keys into descriptors and passes
 * them, with a step of 1, to LimitTracker.Increment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.ActiveRecord;
using NHibernate.Envers.Configuration.Attributes;
using SelviTia.Support;
using SelviTia.Support.Wpf;

namespace MelveTec.LimitTracking
{
   public abstract class LimitTrackerBase : ILimitTracker
   {
      private string _hash;
      private Guid _id;
      private string _key;
      private AutomaticObservableCollection<ILimitRemaining> _limitRemainings;
      public LimitTrackerBase()
      {
         // The handlers are attached before PartialClassInitializer runs, in the same order that
         // LimitRemainingBase uses.
         _limitRemainings = new AutomaticObservableCollection<ILimitRemaining>( new ObservableList<ILimitRemaining>() );
         _limitRemainings.ItemAdded += LimitRemainingsItemAdded;
         _limitRemainings.ItemRemoved += LimitRemainingsItemRemoved;
         PartialClassInitializer<LimitTrackerBase>.Initialize( this );
      }
      /// <summary>
      /// Hash is required and has the index hashIndex. Key below is a StringClob with neither an
      /// index nor NotNull.
      /// </summary>
      [Property(Access = PropertyAccess.FieldCamelcaseUnderscore, ColumnType = "String", NotNull = true, Index = "hashIndex", OptimisticLock = (false))]
      public virtual string Hash
      {
         get
         {
            return _hash;
         }
         set
         {
            _hash = value;
         }
      }
      [PrimaryKey(PrimaryKeyType.GuidComb, Access = PropertyAccess.FieldCamelcaseUnderscore, ColumnType = "Guid")]
      public virtual Guid Id
      {
         get
         {
            return _id;
         }
         set
         {
            _id = value;
         }
      }
      [Property(Access = PropertyAccess.FieldCamelcaseUnderscore, ColumnType = "StringClob", OptimisticLock = (false))]
      public virtual System.String Key
      {
         get
         {
            return _key;
         }
         set
         {
            _key = value;
         }
      }
      IObservableList<ILimitRemaining> LimitRemainingsInternal
      {
         get
         {
            return _limitRemainings.List;
         }
         set
         {
            _limitRemainings.List = value;
         }
      }
      /// <summary>
      /// Inverse is not set, so this side owns the link. NHibernate writes
      /// LimitTrackerToLimitRemaining rows from this collection, keyed by LimitTrackerId. The
      /// CollectionID attribute gives each row its own GuidComb Id.
      /// </summary>
      [HasAndBelongsToMany(
            typeof (LimitRemaining),
            ColumnKey = "LimitTrackerId",
            ColumnRef = "LimitRemainingId",
            Lazy = true,
            OptimisticLock = (false),
            Table = "LimitTrackerToLimitRemaining",
            CustomAccess = "MelveTec.LimitTracking.LimitTrackingModelInternalPropertyAccessor, MelveTec",
            CollectionType = typeof (ObservableIdentifierBagType<ILimitRemaining>),
            RelationType = RelationType.IdBag)]
      [CollectionID(CollectionIDType.GuidComb, "Id", "Guid")]
      public virtual IObservableList<ILimitRemaining> LimitRemainings
      {
         get
         {
            return _limitRemainings;
         }
      }
      void LimitRemainingsItemAdded(ILimitRemaining item)
      {
         // This is the same guard as in the handler on the remaining side. Once both lists hold
         // the link, the next call finds it and adds nothing.
         if (!item.LimitTrackers.Contains(( ILimitTracker )this))
         {
            item.LimitTrackers.Add(( ILimitTracker )this);
         }
      }
      void LimitRemainingsItemRemoved(ILimitRemaining item)
      {
         if (item.LimitTrackers.Contains(( ILimitTracker )this))
         {
            item.LimitTrackers.Remove(( ILimitTracker )this);
         }
      }
      public override bool Equals(object obj)
      {
         return EntityHelper.EntityReferenceEquals(this, obj);
      }
      public override int GetHashCode()
      {
         return base.GetHashCode();
      }
      public static bool operator ==(LimitTrackerBase a, LimitTrackerBase b)
      {
         return EntityHelper.EntityReferenceEquals(a, b);
      }
      public static bool operator !=(LimitTrackerBase a, LimitTrackerBase b)
      {
         return !(a == b);
      }

/// <summary>
/// Builds one LimitDescriptor per linked record from that record's Key. For example, records keyed
/// "a" and "b" give a two-element array, and with no linked records the array is empty. Enumerating
/// LimitRemainings may load the lazy collection first.
/// </summary>
public virtual void Increment()
    {
      LimitTracker.Increment(
          1, this.LimitRemainings.Select(l => new LimitDescriptor(l.Key)).ToArray());
    }
   }
}
