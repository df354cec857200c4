using System;

namespace MelveTec
{
	/// <summary>
	/// How strongly LockTable locks a table; each engine maps the levels it knows to its own SQL.
	/// </summary>
	public enum TableLockLevel
	{
		Default,
		None,
		Unspecified,
		Normal,
		IntentShared,
		AllowReadsAndWrites,
		Read,
		ReadWrite,
		Write,
		Exclusive
	}

	/// <summary>
	/// The column types a MetaColumn can have; each engine names them in GetTypeName.
	/// </summary>
	public enum MetaDbType
	{
		Binary,
		Boolean,
		Byte,
		DateTime,
		Decimal,
		Double,
		Guid,
		Int16,
		Int32,
		Int64,
		Int64AutoInc,
		Single,
		String,
		StringFixedLength,
		StringText,
		Trigger
	}

	/// <summary>
	/// Which kinds of database an engine applies its structure to.
	/// </summary>
	[Flags]
	public enum DatabaseCategory
	{
		None = 0,
		SingleUser = 1,
		MultiUser = 2,
		All = SingleUser | MultiUser
	}

	/// <summary>
	/// When an [Update] method runs: BeforeSchemaChange runs before the new structure is applied,
	/// every other group after it.
	/// </summary>
	public enum UpdateGroup
	{
		BeforeSchemaChange,
		PreUpgrade,
		DbStructure,
		Baseline,
		Security,
		Settings,
		Global,
		Upgrade,
		AfterUpgrade,
		AfterInitialise,
		Custom
	}

	/// <summary>
	/// How an HQL query binds its parameters. NullParameterCSharpEquality (and the older
	/// PreparseNullParameters) turn "= null" into IS NULL; the other modes bind values as given.
	/// </summary>
	public enum HqlMode
	{
		PreparseNullParameters,
		CSharpEquality,
		NullParameterCSharpEquality,
		NullParameterSqlEquality,
		Hql,
		Set,
		SqlQuote,
		Binary
	}

	public enum MetaForeignKeyDeferrability
	{
		Default,
		NotDeferrable,
		DeferrableInitiallyImmediate,
		DeferrableInitiallyDeferred
	}

	public enum MetaFunctionArgMode
	{
		In,
		Out,
		InOut,
		Variadic
	}

	public enum MetaDefaultValueType
	{
		Boolean,
		Integer,
		Single,
		Double,
		Decimal,
		String,
		EmptyString,
		Guid,
		DateTime,
		CurrentDateTime,
		Programmatic,
		Custom
	}
}

namespace MelveTec
{
	/// <summary>
	/// When a MetaTrigger fires; the names are written into the trigger SQL.
	/// </summary>
	public enum DatabaseTriggerTiming
	{
		None,
		Before,
		After
	}

	public enum DatabaseTriggerEvent
	{
		None,
		Insert,
		Update,
		Delete
	}
}

namespace MelveTec
{
	/// <summary>
	/// The kinds of database by the identifiers of their providers.
	/// </summary>
	public enum DatabaseType
	{
		PostgreSQL,
		SQLite,
		MSSQL
	}
}
