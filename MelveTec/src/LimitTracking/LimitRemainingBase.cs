/*
 * Persistent base for a limit-remaining record, mapped through Castle ActiveRecord. It holds an
 * Id, a unique Key, a Consumed count and the inverse side of a many-to-many link to limit
 * trackers. Its tracker list sits in an observable wrapper whose add and remove handlers copy each
 * change onto the tracker's own LimitRemainings list, so both ends of the link match in memory.
 * Equality goes through EntityHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.ActiveRecord;
using NHibernate.Envers.Configuration.Attributes;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using NHibernate.Envers;

namespace MelveTec.LimitTracking
{
   public abstract class LimitRemainingBase : ILimitRemaining
   {
      private int _consumed;
      private Guid _id;
      private String _key;
      private AutomaticObservableCollection<ILimitTracker> _limitTrackers;
      public LimitRemainingBase()
      {
         // The wrapper is built and its handlers are attached before PartialClassInitializer runs,
         // so any change that initializer makes to the list already passes through the handlers.
         _limitTrackers = new AutomaticObservableCollection<ILimitTracker>( new ObservableList<ILimitTracker>() );
         _limitTrackers.ItemAdded += LimitTrackersItemAdded;
         _limitTrackers.ItemRemoved += LimitTrackersItemRemoved;
         PartialClassInitializer<LimitRemainingBase>.Initialize( this );
      }
      /// <summary>
      /// OptimisticLock = false keeps changes to Consumed out of NHibernate's version check.
      /// </summary>
      [Property(Access = PropertyAccess.FieldCamelcaseUnderscore, ColumnType = "Int32", NotNull = true, OptimisticLock = (false))]
      public virtual int Consumed
      {
         get
         {
            return _consumed;
         }
         set
         {
            _consumed = value;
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
      /// <summary>
      /// Unique and NotNull, so no two stored records may share a Key, and each record needs one.
      /// </summary>
      [Property(Access = PropertyAccess.FieldCamelcaseUnderscore, ColumnType = "String", NotNull = true, Unique = true, OptimisticLock = (false))]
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
      /// <summary>
      /// Gets and replaces the list inside the wrapper. LimitTrackers, by contrast, returns the
      /// wrapper itself, which has the handlers attached.
      /// </summary>
      IObservableList<ILimitTracker> LimitTrackersInternal
      {
         get
         {
            return _limitTrackers.List;
         }
         set
         {
            _limitTrackers.List = value;
         }
      }
      /// <summary>
      /// Inverse = true means NHibernate writes no LimitTrackerToLimitRemaining rows from this
      /// side. A link is stored only if the tracker's LimitRemainings holds it, and ItemAdded puts
      /// it there.
      /// </summary>
      [HasAndBelongsToMany(
            typeof (LimitTracker),
            ColumnKey = "LimitRemainingId",
            ColumnRef = "LimitTrackerId",
            Lazy = true,
            OptimisticLock = (false),
            Table = "LimitTrackerToLimitRemaining",
            Inverse = (true),
            CustomAccess = "MelveTec.LimitTracking.LimitTrackingModelInternalPropertyAccessor, MelveTec",
            CollectionType = typeof (ObservableIdentifierBagType<ILimitTracker>),
            RelationType = RelationType.IdBag)]
      [CollectionID(CollectionIDType.GuidComb, "Id", "Guid")]
      public virtual IObservableList<ILimitTracker> LimitTrackers
      {
         get
         {
            return _limitTrackers;
         }
      }
      void LimitTrackersItemAdded(ILimitTracker item)
      {
         // The two records' handlers would keep adding each other. The Contains guard ends this
         // once the link is found already present.
         if (!item.LimitRemainings.Contains(( ILimitRemaining )this))
         {
            item.LimitRemainings.Add(( ILimitRemaining )this);
         }
      }
      void LimitTrackersItemRemoved(ILimitTracker item)
      {
         if (item.LimitRemainings.Contains(( ILimitRemaining )this))
         {
            item.LimitRemainings.Remove(( ILimitRemaining )this);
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
      public static bool operator ==(LimitRemainingBase a, LimitRemainingBase b)
      {
         return EntityHelper.EntityReferenceEquals(a, b);
      }
      public static bool operator !=(LimitRemainingBase a, LimitRemainingBase b)
      {
         return !(a == b);
      }
   }
}
