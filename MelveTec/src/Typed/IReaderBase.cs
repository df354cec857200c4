/*
 * Declares the shared contracts that the model readers and writers extend: HQL queries for
 * readers, plus commit, flush and HQL delete for writers.
 */
using System;
using System.Collections.Generic;
using NHibernate;
using System.Data;
using Pleasant.DependencyInjection;

namespace MelveTec.Typed
{
	[Injectable(InjectableCardinality.ZeroOrMany)]
	public interface IReaderBase : IDisposable
	{
		IDictionary<object, object> Cache { get; }
		IsolationLevel? TransactionIsolationLevel { get; }

		IQuery HqlQuery( string hqlQuery );
		/// <summary>
		/// This overload binds positional parameters; the next one binds named QueryParam values
		/// instead.
		/// </summary>
		IQuery HqlQuery( string hqlQuery, HqlMode mode, params object[] parameters );
		IQuery HqlQuery( string hqlQuery, HqlMode mode, params QueryParam[] namedParameters );
	}

	[Injectable(InjectableCardinality.ZeroOrMany)]
	public interface IWriterBase : IReader
	{
		void Commit();
	}

	[Injectable(InjectableCardinality.ZeroOrMany)]
	public interface IWriter : IWriterBase, IReader
	{
		int HqlDelete( string hqlQuery );
		void Flush();
		void FlushAndCommit();
	}
}
