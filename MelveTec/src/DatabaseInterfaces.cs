using System;
using System.Collections.Generic;
using Pleasant.DependencyInjection;

namespace MelveTec
{
	/// <summary>
	/// The structure a database is brought to by Database.ApplyStructure, with its version.
	/// </summary>
	public interface IDatabaseStructure
	{
		long Version { get; }
		long MinCompatibleVersion { get; }
		MetaDatabase GetMetaDatabase();
		void AddExtraTable(MetaTable metaTable);
	}

	/// <summary>
	/// One kind of database that Database.Create can open, found by its Identifier.
	/// </summary>
	[Injectable(InjectableCardinality.ZeroOrMany)]
	public interface IDatabaseProvider
	{
		string Identifier { get; }
		string Name { get; }
		Database CreateDatabase(string connectionString);
	}

	[Injectable(InjectableCardinality.ExactlyOne)]
	public interface IDatabaseFactory
	{
		Database Create(string type, string connectionString);
	}

	/// <summary>
	/// The initialized engines and which entity types each serves.
	/// </summary>
	[Injectable(InjectableCardinality.ExactlyOne)]
	public interface IDatabaseEngineRegistry
	{
		DatabaseEngine DefaultEngine { get; set; }
		DatabaseEngine GetEngineFor(Type entityType);
		DatabaseEngine GetEngineFor<T>();
		bool HasEngineFor(Type entityType);
		bool HasEngineFor<T>();
		void Register(DatabaseEngine engine);
		void Unregister(DatabaseEngine engine);
	}

	public interface IDataRepository : IDisposable
	{
	}

	/// <summary>
	/// A named HQL parameter.
	/// </summary>
	public class QueryParam
	{
		public QueryParam(string name, object value)
		{
			Name = name;
			Value = value;
		}

		public string Name { get; private set; }
		public object Value { get; private set; }
	}

	/// <summary>
	/// The bookkeeping columns of every generated record.
	/// </summary>
	public interface IModellerRecordBase
	{
		Guid Id { get; set; }
		DateTimeOffset? RecordCreatedAt { get; set; }
		DateTimeOffset? RecordModifiedAt { get; set; }
		int RecordVersion { get; set; }
	}
}

namespace MelveTec
{
	/// <summary>
	/// A collection a DataContextBase loads from its repository and saves back.
	/// </summary>
	public interface IRepositoryCollection : System.Collections.IEnumerable
	{
		void Save();
	}
}

namespace MelveTec.Typed
{
	/// <summary>
	/// Marks the session factory builders of models with audited types, which take a revision
	/// listener.
	/// </summary>
	public interface ITypedSessionFactoryConfigurationAuditBuilder
	{
	}
}
