/*
 * Implements the typed LimitTracking model's data access on top of the generic Typed base classes.
 * A stateless writer and a session writer expose the LimitTracker and LimitRemaining entities, a
 * session creates those writers, and a session factory creates sessions, readers and writers.
 * Every entity-specific member is an explicit interface implementation that forwards to a base
 * method, passing the entity interface as the type argument where the method is generic, so
 * querying, flushing and locking behavior lives in the bases. The extension methods at the end
 * register the factory in a TypeMappingCollection. They either build a configuration through a
 * callback or take one ready-made, then pass it to TypedSessionFactoryRegistrationGenerator.
 */
using System.Collections.Generic;
using System.Data;
using NHibernate.Criterion;
using MelveTec.Typed;
using Pleasant.DependencyInjection;
using SelviTia.Support;
using SelviTia.Support.Wpf;

namespace MelveTec.LimitTracking
{
    /// <summary>
    /// Stateless writer for the model. Each member forwards to the matching inherited
    /// TypedStatelessWriter member, with ILimitTracker or ILimitRemaining as the type argument
    /// where the method is generic. Compared with LimitTrackingModelWriter, it implements no proxy,
    /// Save, Merge, create-with-id, AndFlush, HqlDelete or table-lock members.
    /// </summary>
    internal sealed class LimitTrackingModelStatelessWriter : TypedStatelessWriter, ILimitTrackingModelStatelessWriter
    {
        /// <summary>
        /// Holds no state of its own; the context goes straight to TypedStatelessWriter, which
        /// supplies all the behavior these forwarders rely on.
        /// </summary>
        public LimitTrackingModelStatelessWriter(TypedStatelessWriterContext context) : base(context)
        {
        }


        /// <summary>
        /// Inside an explicit implementation, a simple name such as Cache is resolved to the
        /// inherited member, not to this explicit one, so the forwarding does not recurse.
        /// </summary>
        IDictionary<object, object> IReaderBase.Cache { get { return Cache; } }
        IsolationLevel? IReaderBase.TransactionIsolationLevel { get { return TransactionIsolationLevel; } }

        /// <summary>
        /// The three HqlQuery overloads pass their arguments through in the base's order, query
        /// text first and mode second. The DataRepository wrapper is the reverse and puts the mode
        /// first.
        /// </summary>
        NHibernate.IQuery IReaderBase.HqlQuery(string hqlQuery)
        {
            return HqlQuery(hqlQuery);
        }

        NHibernate.IQuery IReaderBase.HqlQuery(string hqlQuery, HqlMode mode, params object[] parameters)
        {
            return HqlQuery(hqlQuery, mode, parameters);
        }

        NHibernate.IQuery IReaderBase.HqlQuery(string hqlQuery, HqlMode mode, params QueryParam[] namedParameters)
        {
            return HqlQuery(hqlQuery, mode, namedParameters);
        }

        /// <summary>
        /// The simple-name call reaches the inherited Commit; the explicit form keeps
        /// IWriterBase.Commit off this class's own public surface.
        /// </summary>
        void IWriterBase.Commit()
        {
            Commit();
        }

        // LimitTracker
        System.Linq.IQueryable<global::MelveTec.LimitTracking.ILimitTracker> global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.LimitTrackers
        {
            get
            {
                
                // Each read calls the base's Linq again; the property keeps no queryable of its
                // own between reads.
                return Linq<global::MelveTec.LimitTracking.ILimitTracker>();
            }
        }

        /// <summary>
        /// Gives callers the base's NHibernate ICriteria for ILimitTracker, as a criteria-style
        /// alternative to the LINQ property above.
        /// </summary>
        NHibernate.ICriteria global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.LimitTrackerCriteriaQuery()
        {
            
            return Criteria<global::MelveTec.LimitTracking.ILimitTracker>();
        }

        /// <summary>
        /// List, Any and Count take no filter argument and differ only in what they return: a
        /// read-only list, a bool and a long.
        /// </summary>
        System.Collections.Generic.IReadOnlyList<global::MelveTec.LimitTracking.ILimitTracker> global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.ListLimitTrackers()
        {
            
            return List<global::MelveTec.LimitTracking.ILimitTracker>();
        }

        bool global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.AnyLimitTrackers()
        {
            
            return Any<global::MelveTec.LimitTracking.ILimitTracker>();
        }

        /// <summary>
        /// The count is returned as a long, so callers storing it in an int must narrow it
        /// themselves.
        /// </summary>
        long global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.CountLimitTrackers()
        {
            
            return Count<global::MelveTec.LimitTracking.ILimitTracker>();
        }

        /// <summary>
        /// The parameterless SingleLimitTracker and the Guid overload below both map to the base's
        /// Single; only the second passes an id.
        /// </summary>
        global::MelveTec.LimitTracking.ILimitTracker global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.SingleLimitTracker()
        {
            
            return Single<global::MelveTec.LimitTracking.ILimitTracker>();
        }

        global::MelveTec.LimitTracking.ILimitTracker global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.SingleLimitTracker(System.Guid id)
        {
            
            return Single<global::MelveTec.LimitTracking.ILimitTracker>(id);
        }

        /// <summary>
        /// By-id lookup through the base's SingleOrDefault, the OrDefault counterpart of
        /// SingleLimitTracker(Guid) just above.
        /// </summary>
        global::MelveTec.LimitTracking.ILimitTracker global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.SingleOrDefaultLimitTracker(System.Guid id)
        {
            
            return SingleOrDefault<global::MelveTec.LimitTracking.ILimitTracker>(id);
        }

        /// <summary>
        /// Asks the base for a new ILimitTracker; this class never names a concrete entity type, so
        /// the base decides which object comes back.
        /// </summary>
        global::MelveTec.LimitTracking.ILimitTracker global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.NewLimitTracker()
        {
            
            return New<global::MelveTec.LimitTracking.ILimitTracker>();
        }

        /// <summary>
        /// Create, Update and Delete are overloaded on entity type within
        /// ILimitTrackingModelWriterBase, so each explicit implementation is chosen by its
        /// parameter type: ILimitTracker here, ILimitRemaining further down.
        /// </summary>
        void global::MelveTec.LimitTracking.ILimitTrackingModelWriterBase.Create(global::MelveTec.LimitTracking.ILimitTracker entity)
        {
            Create(entity);
        }

        void global::MelveTec.LimitTracking.ILimitTrackingModelWriterBase.Update(global::MelveTec.LimitTracking.ILimitTracker entity)
        {
            Update(entity);
        }

        void global::MelveTec.LimitTracking.ILimitTrackingModelWriterBase.Delete(global::MelveTec.LimitTracking.ILimitTracker entity)
        {
            Delete(entity);
        }

        /// <summary>
        /// A Guid alone does not say which entity it identifies, so the type argument tells the
        /// base; passing ILimitRemaining here would target the other entity.
        /// </summary>
        void global::MelveTec.LimitTracking.ILimitTrackingModelWriterBase.DeleteLimitTrackerById(System.Guid id)
        {
            DeleteById<global::MelveTec.LimitTracking.ILimitTracker>(id);
        }

        // LimitRemaining
        System.Linq.IQueryable<global::MelveTec.LimitTracking.ILimitRemaining> global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.LimitRemainings
        {
            get
            {
                
                // The LimitRemaining members mirror the LimitTracker block member for member, with
                // ILimitRemaining as the type argument. Keeping them in step means editing both
                // blocks and the matching blocks in LimitTrackingModelWriter.
                return Linq<global::MelveTec.LimitTracking.ILimitRemaining>();
            }
        }

        NHibernate.ICriteria global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.LimitRemainingCriteriaQuery()
        {
            
            return Criteria<global::MelveTec.LimitTracking.ILimitRemaining>();
        }

        System.Collections.Generic.IReadOnlyList<global::MelveTec.LimitTracking.ILimitRemaining> global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.ListLimitRemainings()
        {
            
            return List<global::MelveTec.LimitTracking.ILimitRemaining>();
        }

        bool global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.AnyLimitRemainings()
        {
            
            return Any<global::MelveTec.LimitTracking.ILimitRemaining>();
        }

        long global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.CountLimitRemainings()
        {
            
            // Returned as a long, like CountLimitTrackers.
            return Count<global::MelveTec.LimitTracking.ILimitRemaining>();
        }

        global::MelveTec.LimitTracking.ILimitRemaining global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.SingleLimitRemaining()
        {
            
            return Single<global::MelveTec.LimitTracking.ILimitRemaining>();
        }

        global::MelveTec.LimitTracking.ILimitRemaining global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.SingleLimitRemaining(System.Guid id)
        {
            
            return Single<global::MelveTec.LimitTracking.ILimitRemaining>(id);
        }

        global::MelveTec.LimitTracking.ILimitRemaining global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.SingleOrDefaultLimitRemaining(System.Guid id)
        {
            
            // Same OrDefault by-id lookup as for trackers, typed on ILimitRemaining.
            return SingleOrDefault<global::MelveTec.LimitTracking.ILimitRemaining>(id);
        }

        global::MelveTec.LimitTracking.ILimitRemaining global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.NewLimitRemaining()
        {
            
            // The base chooses the concrete object returned for ILimitRemaining, as with
            // NewLimitTracker.
            return New<global::MelveTec.LimitTracking.ILimitRemaining>();
        }

        void global::MelveTec.LimitTracking.ILimitTrackingModelWriterBase.Create(global::MelveTec.LimitTracking.ILimitRemaining entity)
        {
            Create(entity);
        }

        void global::MelveTec.LimitTracking.ILimitTrackingModelWriterBase.Update(global::MelveTec.LimitTracking.ILimitRemaining entity)
        {
            Update(entity);
        }

        void global::MelveTec.LimitTracking.ILimitTrackingModelWriterBase.Delete(global::MelveTec.LimitTracking.ILimitRemaining entity)
        {
            Delete(entity);
        }

        void global::MelveTec.LimitTracking.ILimitTrackingModelWriterBase.DeleteLimitRemainingById(System.Guid id)
        {
            // The type argument tells the base that the id is a LimitRemaining id.
            DeleteById<global::MelveTec.LimitTracking.ILimitRemaining>(id);
        }
	}


    /// <summary>
    /// Session writer built on TypedWriter. It implements the same reader and base-writer members
    /// as the stateless writer, plus IWriter's HqlDelete, Flush and FlushAndCommit and, for each
    /// entity, a proxy lookup, create-with-id, Save, Merge, the AndFlush variants and table locks.
    /// Everything forwards to TypedWriter.
    /// </summary>
    internal sealed class LimitTrackingModelWriter : TypedWriter, ILimitTrackingModelWriter
    {
        public LimitTrackingModelWriter(TypedWriterContext context) : base(context)
        {
        }


        /// <summary>
        /// These resolve by simple name to the inherited Cache and TransactionIsolationLevel, as in
        /// the stateless writer.
        /// </summary>
        IDictionary<object, object> IReaderBase.Cache { get { return Cache; } }
        IsolationLevel? IReaderBase.TransactionIsolationLevel { get { return TransactionIsolationLevel; } }

        NHibernate.IQuery IReaderBase.HqlQuery(string hqlQuery)
        {
            // Query text and mode go to the base unchanged, in the same order as the interface.
            return HqlQuery(hqlQuery);
        }

        NHibernate.IQuery IReaderBase.HqlQuery(string hqlQuery, HqlMode mode, params object[] parameters)
        {
            return HqlQuery(hqlQuery, mode, parameters);
        }

        NHibernate.IQuery IReaderBase.HqlQuery(string hqlQuery, HqlMode mode, params QueryParam[] namedParameters)
        {
            return HqlQuery(hqlQuery, mode, namedParameters);
        }

        void IWriterBase.Commit()
        {
            // The class declares no Commit of its own, so base.Commit reaches the same inherited
            // member a simple-name call would.
            base.Commit();
        }

        int IWriter.HqlDelete(string hqlQuery)
        {
            // Returns whatever count the inherited HqlDelete yields; the DataRepository wrapper,
            // by contrast, always returns 0.
            return HqlDelete(hqlQuery);
        }

        void IWriter.Flush()
        {
            // Pushes pending changes without committing, so they stay inside the writer's
            // transaction.
            Flush();
        }

        void IWriter.FlushAndCommit()
        {
            // A single base call, so the order of flushing and committing is left to TypedWriter.
            FlushAndCommit();
        }

        // LimitTracker
        System.Linq.IQueryable<global::MelveTec.LimitTracking.ILimitTracker> global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.LimitTrackers
        {
            get
            {
                
                // As in the stateless writer, each read calls the base's Linq again.
                return Linq<global::MelveTec.LimitTracking.ILimitTracker>();
            }
        }

        NHibernate.ICriteria global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.LimitTrackerCriteriaQuery()
        {
            
            return Criteria<global::MelveTec.LimitTracking.ILimitTracker>();
        }

        System.Collections.Generic.IReadOnlyList<global::MelveTec.LimitTracking.ILimitTracker> global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.ListLimitTrackers()
        {
            
            // Same forwarding as the stateless writer's ListLimitTrackers, here through
            // TypedWriter.
            return List<global::MelveTec.LimitTracking.ILimitTracker>();
        }

        bool global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.AnyLimitTrackers()
        {
            
            return Any<global::MelveTec.LimitTracking.ILimitTracker>();
        }

        long global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.CountLimitTrackers()
        {
            
            return Count<global::MelveTec.LimitTracking.ILimitTracker>();
        }

        global::MelveTec.LimitTracking.ILimitTracker global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.SingleLimitTracker()
        {
            
            // The parameterless form passes no id, unlike the Guid overload below.
            return Single<global::MelveTec.LimitTracking.ILimitTracker>();
        }

        global::MelveTec.LimitTracking.ILimitTracker global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.SingleLimitTracker(System.Guid id)
        {
            
            return Single<global::MelveTec.LimitTracking.ILimitTracker>(id);
        }

        global::MelveTec.LimitTracking.ILimitTracker global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.SingleOrDefaultLimitTracker(System.Guid id)
        {
            
            return SingleOrDefault<global::MelveTec.LimitTracking.ILimitTracker>(id);
        }

        global::MelveTec.LimitTracking.ILimitTracker global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.NewLimitTracker()
        {
            
            // The base decides what object comes back for ILimitTracker.
            return New<global::MelveTec.LimitTracking.ILimitTracker>();
        }

        /// <summary>
        /// Declared on ILimitTrackingModelReader rather than ILimitTrackingModelReaderBase; it
        /// passes the id to the base's GetProxy.
        /// </summary>
        global::MelveTec.LimitTracking.ILimitTracker global::MelveTec.LimitTracking.ILimitTrackingModelReader.LimitTrackerProxy(System.Guid id)
        {
            
            return GetProxy<global::MelveTec.LimitTracking.ILimitTracker>(id);
        }

        void global::MelveTec.LimitTracking.ILimitTrackingModelWriterBase.Create(global::MelveTec.LimitTracking.ILimitTracker entity)
        {
            // Resolved by parameter type, the same as in the stateless writer.
            Create(entity);
        }

        void global::MelveTec.LimitTracking.ILimitTrackingModelWriterBase.Update(global::MelveTec.LimitTracking.ILimitTracker entity)
        {
            Update(entity);
        }

        void global::MelveTec.LimitTracking.ILimitTrackingModelWriterBase.Delete(global::MelveTec.LimitTracking.ILimitTracker entity)
        {
            Delete(entity);
        }

        void global::MelveTec.LimitTracking.ILimitTrackingModelWriterBase.DeleteLimitTrackerById(System.Guid id)
        {
            // The type argument identifies which entity the Guid belongs to.
            DeleteById<global::MelveTec.LimitTracking.ILimitTracker>(id);
        }

        /// <summary>
        /// Passes the caller's own id to the base together with the entity, instead of using the
        /// entity-only form.
        /// </summary>
        void global::MelveTec.LimitTracking.ILimitTrackingModelWriter.Create(global::MelveTec.LimitTracking.ILimitTracker entity, System.Guid id)
        {
            Create(entity, id);
        }

        /// <summary>
        /// Each AndFlush member is a single base call, not Create followed by Flush here, so the
        /// combined behavior lives in TypedWriter.
        /// </summary>
        void global::MelveTec.LimitTracking.ILimitTrackingModelWriter.CreateAndFlush(global::MelveTec.LimitTracking.ILimitTracker entity)
        {
            CreateAndFlush(entity);
        }

        void global::MelveTec.LimitTracking.ILimitTrackingModelWriter.CreateAndFlush(global::MelveTec.LimitTracking.ILimitTracker entity, System.Guid id)
        {
            // Create-with-id plus flush, again in one base call.
            CreateAndFlush(entity, id);
        }

        void global::MelveTec.LimitTracking.ILimitTrackingModelWriter.UpdateAndFlush(global::MelveTec.LimitTracking.ILimitTracker entity)
        {
            UpdateAndFlush(entity);
        }

        /// <summary>
        /// Save and SaveAndFlush are declared on ILimitTrackingModelWriter, not on the base writer
        /// interface.
        /// </summary>
        void global::MelveTec.LimitTracking.ILimitTrackingModelWriter.Save(global::MelveTec.LimitTracking.ILimitTracker entity)
        {
            Save(entity);
        }

        void global::MelveTec.LimitTracking.ILimitTrackingModelWriter.SaveAndFlush(global::MelveTec.LimitTracking.ILimitTracker entity)
        {
            SaveAndFlush(entity);
        }

        /// <summary>
        /// Unlike the void members around it, Merge returns the ILimitTracker the base hands back.
        /// </summary>
        global::MelveTec.LimitTracking.ILimitTracker global::MelveTec.LimitTracking.ILimitTrackingModelWriter.Merge(global::MelveTec.LimitTracking.ILimitTracker entity)
        {
            return Merge(entity);
        }

        global::MelveTec.LimitTracking.ILimitTracker global::MelveTec.LimitTracking.ILimitTrackingModelWriter.MergeAndFlush(global::MelveTec.LimitTracking.ILimitTracker entity)
        {
            // Returns the base's result, like Merge.
            return MergeAndFlush(entity);
        }

        void global::MelveTec.LimitTracking.ILimitTrackingModelWriter.DeleteAndFlush(global::MelveTec.LimitTracking.ILimitTracker entity)
        {
            DeleteAndFlush(entity);
        }

        void global::MelveTec.LimitTracking.ILimitTrackingModelWriter.DeleteLimitTrackerByIdAndFlush(System.Guid id)
        {
            // Flushing delete-by-id, typed on ILimitTracker so the base knows which entity the
            // Guid identifies.
            DeleteByIdAndFlush<global::MelveTec.LimitTracking.ILimitTracker>(id);
        }

        /// <summary>
        /// The parameterless lock fixes the level: LockLimitTrackerTable() makes the same call as
        /// LockLimitTrackerTable(TableLockLevel.Write).
        /// </summary>
        void global::MelveTec.LimitTracking.ILimitTrackingModelWriter.LockLimitTrackerTable()
        {
            Lock<global::MelveTec.LimitTracking.ILimitTracker>(TableLockLevel.Write);
        }

        void global::MelveTec.LimitTracking.ILimitTrackingModelWriter.LockLimitTrackerTable(TableLockLevel lockLevel)
        {
            // Passes the caller's level through unchanged; only the no-argument overload forces
            // Write.
            Lock<global::MelveTec.LimitTracking.ILimitTracker>(lockLevel);
        }

        // LimitRemaining
        System.Linq.IQueryable<global::MelveTec.LimitTracking.ILimitRemaining> global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.LimitRemainings
        {
            get
            {
                
                // Same pattern as the LimitTracker block, with ILimitRemaining as the type
                // argument throughout.
                return Linq<global::MelveTec.LimitTracking.ILimitRemaining>();
            }
        }

        NHibernate.ICriteria global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.LimitRemainingCriteriaQuery()
        {
            
            return Criteria<global::MelveTec.LimitTracking.ILimitRemaining>();
        }

        System.Collections.Generic.IReadOnlyList<global::MelveTec.LimitTracking.ILimitRemaining> global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.ListLimitRemainings()
        {
            
            return List<global::MelveTec.LimitTracking.ILimitRemaining>();
        }

        bool global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.AnyLimitRemainings()
        {
            
            return Any<global::MelveTec.LimitTracking.ILimitRemaining>();
        }

        long global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.CountLimitRemainings()
        {
            
            // Returned as a long.
            return Count<global::MelveTec.LimitTracking.ILimitRemaining>();
        }

        global::MelveTec.LimitTracking.ILimitRemaining global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.SingleLimitRemaining()
        {
            
            return Single<global::MelveTec.LimitTracking.ILimitRemaining>();
        }

        global::MelveTec.LimitTracking.ILimitRemaining global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.SingleLimitRemaining(System.Guid id)
        {
            
            return Single<global::MelveTec.LimitTracking.ILimitRemaining>(id);
        }

        global::MelveTec.LimitTracking.ILimitRemaining global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.SingleOrDefaultLimitRemaining(System.Guid id)
        {
            
            return SingleOrDefault<global::MelveTec.LimitTracking.ILimitRemaining>(id);
        }

        global::MelveTec.LimitTracking.ILimitRemaining global::MelveTec.LimitTracking.ILimitTrackingModelReaderBase.NewLimitRemaining()
        {
            
            return New<global::MelveTec.LimitTracking.ILimitRemaining>();
        }

        /// <summary>
        /// Proxy lookup for LimitRemaining, declared on ILimitTrackingModelReader, like
        /// LimitTrackerProxy.
        /// </summary>
        global::MelveTec.LimitTracking.ILimitRemaining global::MelveTec.LimitTracking.ILimitTrackingModelReader.LimitRemainingProxy(System.Guid id)
        {
            
            return GetProxy<global::MelveTec.LimitTracking.ILimitRemaining>(id);
        }

        void global::MelveTec.LimitTracking.ILimitTrackingModelWriterBase.Create(global::MelveTec.LimitTracking.ILimitRemaining entity)
        {
            Create(entity);
        }

        void global::MelveTec.LimitTracking.ILimitTrackingModelWriterBase.Update(global::MelveTec.LimitTracking.ILimitRemaining entity)
        {
            Update(entity);
        }

        void global::MelveTec.LimitTracking.ILimitTrackingModelWriterBase.Delete(global::MelveTec.LimitTracking.ILimitRemaining entity)
        {
            Delete(entity);
        }

        void global::MelveTec.LimitTracking.ILimitTrackingModelWriterBase.DeleteLimitRemainingById(System.Guid id)
        {
            DeleteById<global::MelveTec.LimitTracking.ILimitRemaining>(id);
        }

        void global::MelveTec.LimitTracking.ILimitTrackingModelWriter.Create(global::MelveTec.LimitTracking.ILimitRemaining entity, System.Guid id)
        {
            // Passes the caller's id through, as for trackers.
            Create(entity, id);
        }

        void global::MelveTec.LimitTracking.ILimitTrackingModelWriter.CreateAndFlush(global::MelveTec.LimitTracking.ILimitRemaining entity)
        {
            // One base call, with flushing handled inside TypedWriter.
            CreateAndFlush(entity);
        }

        void global::MelveTec.LimitTracking.ILimitTrackingModelWriter.CreateAndFlush(global::MelveTec.LimitTracking.ILimitRemaining entity, System.Guid id)
        {
            CreateAndFlush(entity, id);
        }

        void global::MelveTec.LimitTracking.ILimitTrackingModelWriter.UpdateAndFlush(global::MelveTec.LimitTracking.ILimitRemaining entity)
        {
            UpdateAndFlush(entity);
        }

        void global::MelveTec.LimitTracking.ILimitTrackingModelWriter.Save(global::MelveTec.LimitTracking.ILimitRemaining entity)
        {
            Save(entity);
        }

        void global::MelveTec.LimitTracking.ILimitTrackingModelWriter.SaveAndFlush(global::MelveTec.LimitTracking.ILimitRemaining entity)
        {
            SaveAndFlush(entity);
        }

        global::MelveTec.LimitTracking.ILimitRemaining global::MelveTec.LimitTracking.ILimitTrackingModelWriter.Merge(global::MelveTec.LimitTracking.ILimitRemaining entity)
        {
            // Returns the base's result rather than void.
            return Merge(entity);
        }

        global::MelveTec.LimitTracking.ILimitRemaining global::MelveTec.LimitTracking.ILimitTrackingModelWriter.MergeAndFlush(global::MelveTec.LimitTracking.ILimitRemaining entity)
        {
            return MergeAndFlush(entity);
        }

        void global::MelveTec.LimitTracking.ILimitTrackingModelWriter.DeleteAndFlush(global::MelveTec.LimitTracking.ILimitRemaining entity)
        {
            DeleteAndFlush(entity);
        }

        void global::MelveTec.LimitTracking.ILimitTrackingModelWriter.DeleteLimitRemainingByIdAndFlush(System.Guid id)
        {
            // The type argument tells the base the Guid is a LimitRemaining id.
            DeleteByIdAndFlush<global::MelveTec.LimitTracking.ILimitRemaining>(id);
        }

        void global::MelveTec.LimitTracking.ILimitTrackingModelWriter.LockLimitRemainingTable()
        {
            // As with the tracker table, the no-argument lock uses TableLockLevel.Write.
            Lock<global::MelveTec.LimitTracking.ILimitRemaining>(TableLockLevel.Write);
        }

        void global::MelveTec.LimitTracking.ILimitTrackingModelWriter.LockLimitRemainingTable(TableLockLevel lockLevel)
        {
            // The caller's level passes through unchanged.
            Lock<global::MelveTec.LimitTracking.ILimitRemaining>(lockLevel);
        }
	}


    /// <summary>
    /// Session that hands out model-typed readers and writers. TypedSession is given the reader and
    /// writer interfaces, and this class supplies the concrete writer and the create methods
    /// exposed through ILimitTrackingModelSession.
    /// </summary>
    internal sealed class LimitTrackingModelSession : TypedSession<ILimitTrackingModelReader, ILimitTrackingModelWriter>, ILimitTrackingModelSession
    {
        public LimitTrackingModelSession(TypedSessionContext context) : base(context)
        {
        }

        /// <summary>
        /// Returns the same class as the factory's override, so writers from a session and writers
        /// from the factory share one implementation.
        /// </summary>
        protected override ILimitTrackingModelWriter CreateModelWriterImplementation(TypedWriterContext context)
        {
            return new LimitTrackingModelWriter(context);
        }

        /// <summary>
        /// These four methods re-expose the inherited CreateReader and CreateWriter through
        /// ILimitTrackingModelSession. The IsolationLevel overloads pass the caller's level on; the
        /// others leave it to the base.
        /// </summary>
        ILimitTrackingModelReader ILimitTrackingModelSession.CreateReader()
        {
            return CreateReader();
        }

        ILimitTrackingModelReader ILimitTrackingModelSession.CreateReader(IsolationLevel isolationLevel)
        {
            return CreateReader(isolationLevel);
        }

        ILimitTrackingModelWriter ILimitTrackingModelSession.CreateWriter()
        {
            return CreateWriter();
        }

        ILimitTrackingModelWriter ILimitTrackingModelSession.CreateWriter(IsolationLevel isolationLevel)
        {
            return CreateWriter(isolationLevel);
        }
    }


    /// <summary>
    /// Factory registered for the model. The generic arguments tell TypedSessionFactory which
    /// session, reader, writer and stateless reader and writer interfaces it serves. The overrides
    /// supply the concrete session, writer and stateless writer classes; readers and stateless
    /// readers come from the base, with no override here.
    /// </summary>
    internal sealed class LimitTrackingModelSessionFactory : TypedSessionFactory<ILimitTrackingModelSession, ILimitTrackingModelReader, ILimitTrackingModelWriter, ILimitTrackingModelStatelessReader, ILimitTrackingModelStatelessWriter>, ILimitTrackingModelSessionFactory
    {
        public LimitTrackingModelSessionFactory(TypedSessionFactoryServices services, LimitTrackingModelSessionFactoryConfiguration configuration) : base(services, configuration)
        {
        }

        /// <summary>
        /// Recomputed on every read by calling LimitTrackingModelHelper.GetModelInfo; this class
        /// keeps no copy.
        /// </summary>
        protected override ModelInformation ModelInformation { get { return LimitTrackingModelHelper.GetModelInfo(); } }


        protected override ILimitTrackingModelSession CreateModelSession(TypedSessionContext context)
        {
            // The returned session builds its writers through its own
            // CreateModelWriterImplementation override.
            return new LimitTrackingModelSession(context);
        }

        protected override ILimitTrackingModelWriter CreateModelWriterImplementation(TypedWriterContext context)
        {
            // Mirrors LimitTrackingModelSession's override, so both paths produce
            // LimitTrackingModelWriter.
            return new LimitTrackingModelWriter(context);
        }

        protected override ILimitTrackingModelStatelessWriter CreateModelStatelessWriterImplementation(TypedStatelessWriterContext context)
        {
            // The only place in this file where the stateless writer class is constructed.
            return new LimitTrackingModelStatelessWriter(context);
        }


        /// <summary>
        /// The explicit members below re-expose the inherited creation methods through
        /// ILimitTrackingModelSessionFactory. Each IsolationLevel overload passes the level
        /// through, and each parameterless overload leaves the level to the base.
        /// </summary>
        ILimitTrackingModelSession ILimitTrackingModelSessionFactory.CreateSession()
        {
            return CreateSession();
        }

        ILimitTrackingModelReader ILimitTrackingModelSessionFactory.CreateReader()
        {
            return CreateReader();
        }

        ILimitTrackingModelReader ILimitTrackingModelSessionFactory.CreateReader(IsolationLevel isolationLevel)
        {
            return CreateReader(isolationLevel);
        }

        ILimitTrackingModelWriter ILimitTrackingModelSessionFactory.CreateWriter()
        {
            return CreateWriter();
        }

        ILimitTrackingModelWriter ILimitTrackingModelSessionFactory.CreateWriter(IsolationLevel isolationLevel)
        {
            return CreateWriter(isolationLevel);
        }

        ILimitTrackingModelStatelessReader ILimitTrackingModelSessionFactory.CreateStatelessReader()
        {
            // Stateless readers are produced by the base; this class only re-exposes the call.
            return CreateStatelessReader();
        }

        ILimitTrackingModelStatelessReader ILimitTrackingModelSessionFactory.CreateStatelessReader(IsolationLevel isolationLevel)
        {
            return CreateStatelessReader(isolationLevel);
        }

        ILimitTrackingModelStatelessWriter ILimitTrackingModelSessionFactory.CreateStatelessWriter()
        {
            // Ends in CreateModelStatelessWriterImplementation above only if the base routes it
            // there; no routing is done here.
            return CreateStatelessWriter();
        }

        ILimitTrackingModelStatelessWriter ILimitTrackingModelSessionFactory.CreateStatelessWriter(IsolationLevel isolationLevel)
        {
            return CreateStatelessWriter(isolationLevel);
        }
    }


    /// <summary>
    /// Carries no settings of its own. It gives this model a distinct configuration type on top of
    /// TypedSessionFactoryConfiguration, and the factory's constructor and the registration methods
    /// are typed on it.
    /// </summary>
    public sealed class LimitTrackingModelSessionFactoryConfiguration : TypedSessionFactoryConfiguration
    {
    }


    /// <summary>
    /// The generic argument fixes the builder's product, so a RegisterLimitTrackingModel callback
    /// returns this model's configuration type.
    /// </summary>
    public sealed class LimitTrackingModelSessionFactoryConfigurationBuilder : TypedSessionFactoryConfigurationBuilder<LimitTrackingModelSessionFactoryConfiguration>
    {
        public LimitTrackingModelSessionFactoryConfigurationBuilder()
        {
        }
    }


    public static class LimitTrackingModelTypeMappingExtensions
    {
        /// <summary>
        /// Creates a new builder on each call and hands it to the callback; whatever configuration
        /// the callback returns is the one registered.
        /// </summary>
        public static void RegisterLimitTrackingModel(this TypeMappingCollection typeMappings, System.Func<LimitTrackingModelSessionFactoryConfigurationBuilder, LimitTrackingModelSessionFactoryConfiguration> configBuilder)
        {
            // The check runs before any builder is made, so a null callback throws
            // ArgumentNullException and nothing is registered.
            if (configBuilder == null) throw new System.ArgumentNullException("configBuilder");

            Register(typeMappings, configBuilder(new LimitTrackingModelSessionFactoryConfigurationBuilder()));
        }

        /// <summary>
        /// For callers that already hold a configuration; no builder is created.
        /// </summary>
        public static void RegisterLimitTrackingModel(this TypeMappingCollection typeMappings, LimitTrackingModelSessionFactoryConfiguration configuration)
        {
            Register(typeMappings, configuration);
        }

        /// <summary>
        /// Both public overloads end here, so registration behaves the same whichever form the
        /// caller used.
        /// </summary>
        private static void Register(TypeMappingCollection typeMappings, LimitTrackingModelSessionFactoryConfiguration configuration)
        {
            // The type argument makes LimitTrackingModelSessionFactory the concrete factory
            // registered together with this configuration.
            TypedSessionFactoryRegistrationGenerator.Register<LimitTrackingModelSessionFactory>(typeMappings, configuration);
        }
    }
}
