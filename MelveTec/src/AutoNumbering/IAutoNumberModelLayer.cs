using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NHibernate;
using Pleasant.DependencyInjection;
using MelveTec.AutoNumbering.NHibernate;
using MelveTec.Typed;

//----------------------------------------------------------------------------------------------
// This is an automatically generated file (HibernateExtensions v2.3.2.0)
//----------------------------------------------------------------------------------------------

namespace MelveTec.AutoNumbering {

	/// <summary>Provides access to IAutoNumberModel session factory, sessions and readers.</summary>
	[Injectable(InjectableCardinality.ZeroOrOne)]
	public interface IAutoNumberModelSessionFactory : IDisposable {

		/// <summary>Creates a new <see cref="IAutoNumberModelSession" /> which provides read and write access to the database.</summary>
		IAutoNumberModelSession CreateSession();

		/// <summary>Creates a new <see cref="IAutoNumberModelReader" /> which provides read access to the database. This method will open a new session.</summary>
		/// <remarks>The purpose of the IReader interface of the <see cref="IAutoNumberModelWriter"/> interface is to introduce a compile-time side effect free contract.</remarks>
		IAutoNumberModelReader CreateReader();

		/// <summary>Creates a new <see cref="IAutoNumberModelReader" /> which provides read access to the database. This method will open a new session using the specified isolation level.</summary>
		/// <remarks>The purpose of the IReader interface of the <see cref="IAutoNumberModelWriter"/> interface is to introduce a compile-time side effect free contract.
		/// You should be aware that a given ANSI transaction isolation level behaves slightly differently depending on the underlying database provider.</remarks>
		IAutoNumberModelReader CreateReader(System.Data.IsolationLevel isolationLevel);

		/// <summary>Creates a new <see cref="IAutoNumberModelWriter" /> which provides read and write access to the database. This method will open a new session.</summary>
		/// <remarks>The kind of transaction is usually determined by the framework depending on the context. Sometimes it is necessary to explicitly set the isolation level.</remarks>
		IAutoNumberModelWriter CreateWriter();

		/// <summary>Creates a new <see cref="IAutoNumberModelWriter" /> which provides read and write access to the database. This method will open a new session using the specified isolation level.</summary>
		/// <remarks>The kind of transaction is usually determined by the framework depending on the context. Sometimes it is necessary to explicitly set the isolation level.
		/// You should be aware that a given ANSI transaction isolation level behaves slightly differently depending on the underlying database provider.</remarks>
		IAutoNumberModelWriter CreateWriter(System.Data.IsolationLevel isolationLevel);

		/// <summary>Creates a new <see cref="IAutoNumberModelStatelessReader" /> which provides read-access to the database. This method will open a new session.</summary>
		/// <remarks>Stateless access can be more performant as it does not use the second level cache, however the caller assumes almost all
		/// responsibility for control of the session.</remarks>
		IAutoNumberModelStatelessReader CreateStatelessReader();

		/// <summary>Creates a new <see cref="IAutoNumberModelStatelessReader" /> which provides read-access to the database. This method will open a new session using the specified isolation level.</summary>
		/// <remarks>Stateless access can be more performant as it does not use the second level cache, however the caller assumes almost all
		/// responsibility for control of the session.
		///You should be aware that a given ANSI transaction isolation level behaves slightly differently depending on the underlying database provider.</remarks>
		IAutoNumberModelStatelessReader CreateStatelessReader(System.Data.IsolationLevel isolationLevel);

		/// <summary>Creates a new <see cref="IAutoNumberModelStatelessWriter" /> which provides read and write access to the database. This method will open a new session.</summary>
		/// <remarks>Stateless access can be more performant as it does not use the second level cache, however the caller assumes almost all
		/// responsibility for control of the session.</remarks>
		IAutoNumberModelStatelessWriter CreateStatelessWriter();

		/// <summary>Creates a new <see cref="IAutoNumberModelStatelessWriter" /> which provides read and write access to the database. This method will open a new session using the specified isolation level.</summary>
		/// <remarks>Stateless access can be more performant as it does not use the second level cache, however the caller assumes almost all
		/// responsibility for control of the session.
		///You should be aware that a given ANSI transaction isolation level behaves slightly differently depending on the underlying database provider.</remarks>
		IAutoNumberModelStatelessWriter CreateStatelessWriter(System.Data.IsolationLevel isolationLevel);
	}

	/// <summary>Provides session level access to IAutoNumberModel methods.</summary>
	[Injectable(InjectableCardinality.ZeroOrMany)]
	public interface IAutoNumberModelSession : IDisposable {

		/// <summary>Creates a new read-only <see cref="IAutoNumberModelReader" /> which provides read access to the parent session.</summary>
		IAutoNumberModelReader CreateReader();

		/// <summary>Creates a new read-only <see cref="IAutoNumberModelReader" /> which provides read access to the parent session at the given isolation level.
		/// The underlying transaction and data persistence will be managed by the underlying written session.</summary>
		IAutoNumberModelReader CreateReader(System.Data.IsolationLevel isolationLevel);

		/// <summary>Creates a new read-write <see cref="IAutoNumberModelWriter" /> which provides read and write access to the parent session.</summary>
		IAutoNumberModelWriter CreateWriter();

		/// <summary>Creates a new read-write <see cref="IAutoNumberModelWriter" /> which provides read and write access to the parent session at the given isolation level.</summary>
		IAutoNumberModelWriter CreateWriter(System.Data.IsolationLevel isolationLevel);
	}

	/// <summary>Provides transaction level read-only access to <see cref="IAutoNumber" /> specific properties.</summary>
	[Injectable(InjectableCardinality.ZeroOrMany)]
	public interface IAutoNumberModelReaderBase : IReaderBase {

		/// <summary>Returns the underling source of <see cref="IAutoNumber" /> objects for LINQ.</summary>
		IQueryable<IAutoNumber> AutoNumbers { get; }

		/// <summary>Returns an NHibernate <see cref="ICriteria" /> instance that can be used to build criteria queries for <see cref="IAutoNumber"/>s.</summary>
		ICriteria AutoNumberCriteriaQuery();

		/// <summary>Returns an <see cref="IReadOnlyList{T}"/> containing every <see cref="IAutoNumber" /> in the appropriate table.</summary>
		/// <remarks>The list is a read-only snapshot of values at time of method invokation. Useful for performance in some situations.</remarks>
		IReadOnlyList<IAutoNumber> ListAutoNumbers();

		/// <summary>Returns a value indicating whether the appropriate table contains any <see cref="IAutoNumber" />s.</summary>
		bool AnyAutoNumbers();

		/// <summary>Throws an InvalidOperationException if the appropriate table contains zero or more than one <see cref="IAutoNumber" />s, otherwise it returns the one <see cref="IAutoNumber" />.</summary>
		/// <remarks>Calling this method should almost always be performance equivalent to calling <c>AutoNumbers.Single()</c>, with the added SQL query opimisation this method brings.</remarks>
		IAutoNumber SingleAutoNumber();
		
		/// <summary>Returns the number of <see cref="IAutoNumber" />s in the appropriate table.</summary>
		long CountAutoNumbers();

		/// <summary>Throws if an <see cref="IAutoNumber" /> with the given id does not exist.</summary>
		IAutoNumber SingleAutoNumber(string id);

		/// <summary>Returns the <see cref="IAutoNumber" /> entity with the given id, or null if it does not exist.</summary>
		IAutoNumber SingleOrDefaultAutoNumber(string id);

		/// <summary>Returns a new transient <see cref="IAutoNumber" />.</summary>
		IAutoNumber NewAutoNumber();
	}

	/// <summary>Provides transaction level read-write access to IAutoNumberModel methods.</summary>
	[Injectable(InjectableCardinality.ZeroOrMany)]
	public partial interface IAutoNumberModelWriter : IAutoNumberModelReader, IWriter, IAutoNumberModelWriterBase {
	}
	
	
		
	/// <summary>Provides transaction level read-write access to <see cref="IAutoNumber" /> specific properties.</summary>
	[Injectable(InjectableCardinality.ZeroOrMany)]
	public interface IAutoNumberModelWriterBase : IWriterBase, IAutoNumberModelReaderBase {

		/// <summary>Creates a new <see cref="IAutoNumber" /> in the database.</summary>
		void Create(IAutoNumber entity);
		
		/// <summary>Updates the <see cref="IAutoNumber" /> in the database.</summary>
		void Update(IAutoNumber entity);
		
		/// <summary>Deletes the <see cref="IAutoNumber" /> in the database.</summary>
		void Delete(IAutoNumber entity);
		
		/// <summary>Deletes the <see cref="IAutoNumber" /> with the given id in the database.</summary>
		void DeleteAutoNumberById(string id);
	}
}
