using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NHibernate;
using Pleasant.DependencyInjection;
using MelveTec.Typed;

//----------------------------------------------------------------------------------------------
// This is an automatically generated file (HibernateExtensions v2.3.2.0)
//----------------------------------------------------------------------------------------------

namespace MelveTec.LimitTracking {

	/// <summary>Provides access to ILimitTrackingModel session factory, sessions and readers.</summary>
	[Injectable(InjectableCardinality.ZeroOrOne)]
	public interface ILimitTrackingModelSessionFactory : IDisposable {

		/// <summary>Creates a new <see cref="ILimitTrackingModelSession" /> which provides read and write access to the database.</summary>
		ILimitTrackingModelSession CreateSession();

		/// <summary>Creates a new <see cref="ILimitTrackingModelReader" /> which provides read access to the database. This method will open a new session.</summary>
		/// <remarks>The purpose of the IReader interface of the <see cref="ILimitTrackingModelWriter"/> interface is to introduce a compile-time side effect free contract.</remarks>
		ILimitTrackingModelReader CreateReader();

		/// <summary>Creates a new <see cref="ILimitTrackingModelReader" /> which provides read access to the database. This method will open a new session using the specified isolation level.</summary>
		/// <remarks>The purpose of the IReader interface of the <see cref="ILimitTrackingModelWriter"/> interface is to introduce a compile-time side effect free contract.
		/// You should be aware that a given ANSI transaction isolation level behaves slightly differently depending on the underlying database provider.</remarks>
		ILimitTrackingModelReader CreateReader(System.Data.IsolationLevel isolationLevel);

		/// <summary>Creates a new <see cref="ILimitTrackingModelWriter" /> which provides read and write access to the database. This method will open a new session.</summary>
		/// <remarks>The kind of transaction is usually determined by the framework depending on the context. Sometimes it is necessary to explicitly set the isolation level.</remarks>
		ILimitTrackingModelWriter CreateWriter();

		/// <summary>Creates a new <see cref="ILimitTrackingModelWriter" /> which provides read and write access to the database. This method will open a new session using the specified isolation level.</summary>
		/// <remarks>The kind of transaction is usually determined by the framework depending on the context. Sometimes it is necessary to explicitly set the isolation level.
		/// You should be aware that a given ANSI transaction isolation level behaves slightly differently depending on the underlying database provider.</remarks>
		ILimitTrackingModelWriter CreateWriter(System.Data.IsolationLevel isolationLevel);

		/// <summary>Creates a new <see cref="ILimitTrackingModelStatelessReader" /> which provides read-access to the database. This method will open a new session.</summary>
		/// <remarks>Stateless access can be more performant as it does not use the second level cache, however the caller assumes almost all
		/// responsibility for control of the session.</remarks>
		ILimitTrackingModelStatelessReader CreateStatelessReader();

		/// <summary>Creates a new <see cref="ILimitTrackingModelStatelessReader" /> which provides read-access to the database. This method will open a new session using the specified isolation level.</summary>
		/// <remarks>Stateless access can be more performant as it does not use the second level cache, however the caller assumes almost all
		/// responsibility for control of the session.
		///You should be aware that a given ANSI transaction isolation level behaves slightly differently depending on the underlying database provider.</remarks>
		ILimitTrackingModelStatelessReader CreateStatelessReader(System.Data.IsolationLevel isolationLevel);

		/// <summary>Creates a new <see cref="ILimitTrackingModelStatelessWriter" /> which provides read and write access to the database. This method will open a new session.</summary>
		/// <remarks>Stateless access can be more performant as it does not use the second level cache, however the caller assumes almost all
		/// responsibility for control of the session.</remarks>
		ILimitTrackingModelStatelessWriter CreateStatelessWriter();

		/// <summary>Creates a new <see cref="ILimitTrackingModelStatelessWriter" /> which provides read and write access to the database. This method will open a new session using the specified isolation level.</summary>
		/// <remarks>Stateless access can be more performant as it does not use the second level cache, however the caller assumes almost all
		/// responsibility for control of the session.
		///You should be aware that a given ANSI transaction isolation level behaves slightly differently depending on the underlying database provider.</remarks>
		ILimitTrackingModelStatelessWriter CreateStatelessWriter(System.Data.IsolationLevel isolationLevel);
	}

	/// <summary>Provides session level access to ILimitTrackingModel methods.</summary>
	[Injectable(InjectableCardinality.ZeroOrMany)]
	public interface ILimitTrackingModelSession : IDisposable {

		/// <summary>Creates a new read-only <see cref="ILimitTrackingModelReader" /> which provides read access to the parent session.</summary>
		ILimitTrackingModelReader CreateReader();

		/// <summary>Creates a new read-only <see cref="ILimitTrackingModelReader" /> which provides read access to the parent session at the given isolation level.
		/// The underlying transaction and data persistence will be managed by the underlying written session.</summary>
		ILimitTrackingModelReader CreateReader(System.Data.IsolationLevel isolationLevel);

		/// <summary>Creates a new read-write <see cref="ILimitTrackingModelWriter" /> which provides read and write access to the parent session.</summary>
		ILimitTrackingModelWriter CreateWriter();

		/// <summary>Creates a new read-write <see cref="ILimitTrackingModelWriter" /> which provides read and write access to the parent session at the given isolation level.</summary>
		ILimitTrackingModelWriter CreateWriter(System.Data.IsolationLevel isolationLevel);
	}

	/// <summary>Provides transaction level read-only access to ILimitTrackingModel methods.</summary>
	[Injectable(InjectableCardinality.ZeroOrMany)]
	public interface ILimitTrackingModelReader : IReader, ILimitTrackingModelReaderBase {

		/// <summary>Returns a proxy object for the row with the given id in the given parent table, which may or may not exist. A proxy avoids loading the row from the given table in cases where only selected column values are needed.</summary>
		/// <remarks>IMPORTANT - Due to the nature of the underlying session-level cache in NHibernate, be wary when loading an entity prior to using its proxy.</remarks>
		ILimitTracker LimitTrackerProxy(System.Guid id);

		/// <summary>Returns a proxy object for the row with the given id in the given parent table, which may or may not exist. A proxy avoids loading the row from the given table in cases where only selected column values are needed.</summary>
		/// <remarks>IMPORTANT - Due to the nature of the underlying session-level cache in NHibernate, be wary when loading an entity prior to using its proxy.</remarks>
		ILimitRemaining LimitRemainingProxy(System.Guid id);
	}

	/// <summary>Provides transaction level read-only access to <see cref="ILimitTracker" /> and <see cref="ILimitRemaining" /> specific properties.</summary>
	[Injectable(InjectableCardinality.ZeroOrMany)]
	public interface ILimitTrackingModelReaderBase : IReaderBase {

		/// <summary>Returns the underling source of <see cref="ILimitTracker" /> objects for LINQ.</summary>
		IQueryable<ILimitTracker> LimitTrackers { get; }

		/// <summary>Returns an NHibernate <see cref="ICriteria" /> instance that can be used to build criteria queries for <see cref="ILimitTracker"/>s.</summary>
		ICriteria LimitTrackerCriteriaQuery();

		/// <summary>Returns an <see cref="IReadOnlyList{T}"/> containing every <see cref="ILimitTracker" /> in the appropriate table.</summary>
		/// <remarks>The list is a read-only snapshot of values at time of method invokation. Useful for performance in some situations.</remarks>
		IReadOnlyList<ILimitTracker> ListLimitTrackers();

		/// <summary>Returns a value indicating whether the appropriate table contains any <see cref="ILimitTracker" />s.</summary>
		bool AnyLimitTrackers();

		/// <summary>Throws an InvalidOperationException if the appropriate table contains zero or more than one <see cref="ILimitTracker" />s, otherwise it returns the one <see cref="ILimitTracker" />.</summary>
		/// <remarks>Calling this method should almost always be performance equivalent to calling <c>LimitTrackers.Single()</c>, with the added SQL query opimisation this method brings.</remarks>
		ILimitTracker SingleLimitTracker();
		
		/// <summary>Returns the number of <see cref="ILimitTracker" />s in the appropriate table.</summary>
		long CountLimitTrackers();

		/// <summary>Throws if an <see cref="ILimitTracker" /> with the given id does not exist.</summary>
		ILimitTracker SingleLimitTracker(System.Guid id);

		/// <summary>Returns the <see cref="ILimitTracker" /> entity with the given id, or null if it does not exist.</summary>
		ILimitTracker SingleOrDefaultLimitTracker(System.Guid id);

		/// <summary>Returns a new transient <see cref="ILimitTracker" />.</summary>
		ILimitTracker NewLimitTracker();

		/// <summary>Returns the underling source of <see cref="ILimitRemaining" /> objects for LINQ.</summary>
		IQueryable<ILimitRemaining> LimitRemainings { get; }

		/// <summary>Returns an NHibernate <see cref="ICriteria" /> instance that can be used to build criteria queries for <see cref="ILimitRemaining"/>s.</summary>
		ICriteria LimitRemainingCriteriaQuery();

		/// <summary>Returns an <see cref="IReadOnlyList{T}"/> containing every <see cref="ILimitRemaining" /> in the appropriate table.</summary>
		/// <remarks>The list is a read-only snapshot of values at time of method invokation. Useful for performance in some situations.</remarks>
		IReadOnlyList<ILimitRemaining> ListLimitRemainings();

		/// <summary>Returns a value indicating whether the appropriate table contains any <see cref="ILimitRemaining" />s.</summary>
		bool AnyLimitRemainings();

		/// <summary>Throws an InvalidOperationException if the appropriate table contains zero or more than one <see cref="ILimitRemaining" />s, otherwise it returns the one <see cref="ILimitRemaining" />.</summary>
		/// <remarks>Calling this method should almost always be performance equivalent to calling <c>LimitRemainings.Single()</c>, with the added SQL query opimisation this method brings.</remarks>
		ILimitRemaining SingleLimitRemaining();
		
		/// <summary>Returns the number of <see cref="ILimitRemaining" />s in the appropriate table.</summary>
		long CountLimitRemainings();

		/// <summary>Throws if an <see cref="ILimitRemaining" /> with the given id does not exist.</summary>
		ILimitRemaining SingleLimitRemaining(System.Guid id);

		/// <summary>Returns the <see cref="ILimitRemaining" /> entity with the given id, or null if it does not exist.</summary>
		ILimitRemaining SingleOrDefaultLimitRemaining(System.Guid id);

		/// <summary>Returns a new transient <see cref="ILimitRemaining" />.</summary>
		ILimitRemaining NewLimitRemaining();
	}

	/// <summary>Provides transaction level read-write access to ILimitTrackingModel methods.</summary>
	[Injectable(InjectableCardinality.ZeroOrMany)]
	public partial interface ILimitTrackingModelWriter : IWriter, ILimitTrackingModelReader, ILimitTrackingModelWriterBase {
	}
	
	
		
	/// <summary>Provides transaction level read-write access to <see cref="ILimitTracker" /> and <see cref="ILimitRemaining" /> specific properties.</summary>
	[Injectable(InjectableCardinality.ZeroOrMany)]
	public interface ILimitTrackingModelWriterBase : IWriterBase, ILimitTrackingModelReaderBase {

		/// <summary>Creates a new <see cref="ILimitTracker" /> in the database.</summary>
		void Create(ILimitTracker entity);
		
		/// <summary>Updates the <see cref="ILimitTracker" /> in the database.</summary>
		void Update(ILimitTracker entity);
		
		/// <summary>Deletes the <see cref="ILimitTracker" /> in the database.</summary>
		void Delete(ILimitTracker entity);
		
		/// <summary>Deletes the <see cref="ILimitTracker" /> with the given id in the database.</summary>
		void DeleteLimitTrackerById(System.Guid id);

		/// <summary>Creates a new <see cref="ILimitRemaining" /> in the database.</summary>
		void Create(ILimitRemaining entity);
		
		/// <summary>Updates the <see cref="ILimitRemaining" /> in the database.</summary>
		void Update(ILimitRemaining entity);
		
		/// <summary>Deletes the <see cref="ILimitRemaining" /> in the database.</summary>
		void Delete(ILimitRemaining entity);
		
		/// <summary>Deletes the <see cref="ILimitRemaining" /> with the given id in the database.</summary>
		void DeleteLimitRemainingById(System.Guid id);
	}
}
