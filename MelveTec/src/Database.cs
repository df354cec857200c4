/*
 * Wraps a provider-specific ADO.NET connection and adds transactions, schema inspection, DDL
 * helpers and versioned schema upgrades on top of it. Subclasses supply the SQL dialect through
 * abstract and virtual members such as quoting, type mapping, table listing and connection
 * creation. The connection opens lazily on first use, and each command built by CreateCommand
 * joins whatever transaction is current, so callers begin a transaction first and then issue
 * commands. ApplyStructure keeps a version row in the _DataMeaning table and the names of run
 * update methods in the _AppliedUpdate table. It uses them to decide whether to run reflected
 * [Update] methods before and after applying the target structure. The static Create overloads
 * resolve an IDatabaseFactory from the service locator and pass it a type identifier and a
 * connection string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Pleasant.Extensions;
using Pleasant.Logging;
using System.Reflection;
using Pleasant.Conversion;
using Pleasant.Core;
using Pleasant.DependencyInjection;
using System.Configuration;

namespace MelveTec {
    /// <summary>
    /// Holds at most one connection and one transaction at a time in instance fields, so one
    /// instance is meant for one sequence of work rather than for parallel use.
    /// </summary>
    public abstract class Database : IDisposable {
        /// <summary>
        /// Only ApplyStructure writes to this logger, as debug progress messages.
        /// </summary>
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Format arguments are {0} the structure's Version and {1} the stored
        /// MinCompatibleVersion; CheckMinCompatibleVersion throws it when the software is older
        /// than the data allows.
        /// </summary>
        public const string OldSoftwareVersionMessage = "The software version is incompatible with the existing data. Please update your software to the newest version. (Software Version: {0}, Minimum Required:{1})";
        /// <summary>
        /// Format arguments are {0} the structure's Version and {1} the stored LatestVersion, or -1
        /// when the _DataMeaning table is missing; CheckDataMeaningVersion throws it.
        /// </summary>
        public const string OldDatabaseVersionMessage = "The software version is incompatible with the existing data. Contact your administrator to update the existing data in the database. (Software Version: {0}, Database Version:{1})";

        /// <summary>
        /// When this is null, the Connection getter never creates a connection and returns whatever
        /// was assigned through the setter.
        /// </summary>
        protected string _ConnectionString;
		public string ConnectionString {
			get {
				return _ConnectionString;
			}
			// Only subclasses and code in this assembly can change the string; changing it does
			// not touch a connection that is already open.
			protected internal set {
				_ConnectionString = value;
			}
		}

        public virtual DatabaseCategory DatabaseCategory { get { return DatabaseCategory.MultiUser; } }

        /// <summary>
        /// BeginReadTransaction requests this level; an override changes what every read
        /// transaction asks the provider for.
        /// </summary>
        public virtual IsolationLevel ReadSnapshotIsolationLevel {
            get { return IsolationLevel.Snapshot; }
        }

        /// <summary>
        /// When false, only one transaction can run at a time
        /// </summary>
        public virtual bool SupportsConcurrentTransactions {
            get { return true; }
        }

        /// <summary>
        /// The null schema makes QuoteTable emit the bare name and makes Schema() resolve it to
        /// DefaultSchema; IsStructureTable hides this table from GetTables.
        /// </summary>
        protected static readonly MetaTableName AppliedUpdateMetaTableName = new MetaTableName(null, "_AppliedUpdate");
        /// <summary>
        /// Holds the single row with LatestVersion and MinCompatibleVersion that the version checks
        /// and ApplyStructure read.
        /// </summary>
        protected static readonly MetaTableName DataMeaningMetaTableName = new MetaTableName(null, "_DataMeaning");

        public abstract string DatabaseType { get; }

        /// <summary>
        /// Built anew on each access from DatabaseType and ConnectionString; Create(ConnectionInfo)
        /// turns it back into a Database.
        /// </summary>
        public ConnectionInfo ConnectionInfo {
            get {
                return new ConnectionInfo(this.DatabaseType, this.ConnectionString);
            }
        }

        protected DbConnection _Connection;
        /// <summary>
        /// With a connection string set, the first access creates the connection, runs
        /// PrepareToOpen, assigns the string and opens it. If any of those steps throws, the
        /// half-built connection is disposed and the field reset to null, so the next access tries
        /// again from scratch.
        /// </summary>
        public DbConnection Connection {
            get {
                if(_ConnectionString == null) {
                    return _Connection;
                }
                if(_Connection == null) {
                    _Connection = this.CreateConnection();
                    try {
                        this.PrepareToOpen();
                        _Connection.ConnectionString = _ConnectionString;
                        _Connection.Open();
                    } catch {
                        _Connection.Dispose();
                        _Connection = null;
                        throw;
                    }
                }
                return _Connection;
            }
            // An assigned connection is returned as is by the getter while it is non-null, and
            // Dispose will dispose it.
            set { _Connection = value; }
        }
        /// <summary>
        /// Unlike the getter, this always creates and opens a new connection and overwrites the
        /// field, even if one was already open; failure cleanup is the same.
        /// </summary>
        public void Open() {
            _Connection = this.CreateConnection();
            try {
                PrepareToOpen();
                _Connection.ConnectionString = _ConnectionString;
                _Connection.Open();
            } catch {
                _Connection.Dispose();
                _Connection = null;
                throw;
            }
        }

        public abstract void ChangeDatabase(string dbName);

        /// <summary>
        /// Reads the Identifier of every IDatabaseProvider registered with the service locator and
        /// copies them into a new list on each access.
        /// </summary>
        public static IEnumerable<string> RegisteredDatabaseTypes {
            get {
                return Service.GetAll<IDatabaseProvider>().Select(d=>d.Identifier).ToList();
            }
        }

        /// <summary>
        /// Process-wide list created on first access; GetInternalConnectionStringSetting searches
        /// it before the application configuration.
        /// </summary>
        private static IList<ConnectionStringSettings> _InternalConnectionStringSettings;
        public static IList<ConnectionStringSettings> InternalConnectionStringSettings {
            get {
                if(_InternalConnectionStringSettings == null) {
                    _InternalConnectionStringSettings = new List<ConnectionStringSettings>();
                }
                return _InternalConnectionStringSettings;
            }
        }

        /// <summary>
        /// Marked obsolete with error set to true, so calls fail at compile time; the body throws
        /// if the method is reached anyway.
        /// </summary>
        [Obsolete("You must register an IDatabaseProvider in the type mappings instead of calling RegisterDatabaseProvider directly.", true)]
        public static void RegisterDatabaseProvider(string identifier, Type providerClass) {
            throw new InvalidOperationException("You must register an IDatabaseProvider in the type mappings instead of calling RegisterDatabaseProvider directly.");
        }

        [Obsolete("Don't use this method directly. Call Database.Create instead.", true)]
        public static Type GetRegisteredDatabaseProvider(string identifier) {
            throw new InvalidOperationException("Don't use this method directly. Call Database.Create instead.");
        }

        /// <summary>
        /// Resolves the factory from the service locator on each call; the type string selects the
        /// provider.
        /// </summary>
        public static Database Create(string type, string connectionString) {
            var factory = Service.Get<IDatabaseFactory>();
            return factory.Create(type, connectionString);
        }
        /// <summary>
        /// The enum member's name is passed on as the type identifier.
        /// </summary>
        public static Database Create(DatabaseType type, string connectionString) {
            return Create(type.ToString(), connectionString);
        }
        public static Database Create(ConnectionInfo connectionInfo) {
            return Create(connectionInfo.DatabaseType, connectionInfo.ConnectionString);
        }

        /// <summary>
        /// The settings' ProviderName is used as the database type identifier.
        /// </summary>
        public static Database Create(ConnectionStringSettings conStr) {
            return Create(conStr.ProviderName, conStr.ConnectionString);
        }

        /// <summary>
        /// When the _DataMeaning table exists, the software's version must be at least the stored
        /// minimum. For example, a stored minimum of 5 with a structure Version of 4 throws. A
        /// database without the table passes this check.
        /// </summary>
        internal void CheckMinCompatibleVersion(IDatabaseStructure structure) {
            if(this.TableExists(DataMeaningMetaTableName)) {
                var minCompatibleVersion = GetDataMeaningMinCompatibleVersion();
                if(structure.Version < minCompatibleVersion) {
                    throw new Exception(String.Format(OldSoftwareVersionMessage, structure.Version, minCompatibleVersion));
                }
            }
        }

        /// <summary>
        /// Runs the minimum check first, then requires the structure Version to be no newer than
        /// the stored LatestVersion. With a stored latest of 7, Version 8 throws while 7 or lower
        /// passes. A missing table is reported as database version -1 and always throws.
        /// </summary>
        internal void CheckDataMeaningVersion(IDatabaseStructure structure) {
            CheckMinCompatibleVersion(structure);
            if(this.TableExists(DataMeaningMetaTableName)) {
                var latestVersion = GetDataMeaningLatestVersion();
                if(structure.Version > latestVersion) {
                    throw new Exception(String.Format(OldDatabaseVersionMessage, structure.Version, latestVersion));
                }
            } else {
                throw new Exception(String.Format(OldDatabaseVersionMessage, structure.Version, -1));
            }
        }

        /// <summary>
        /// An unknown name yields null from the lookup, and reading ProviderName on it then throws
        /// NullReferenceException.
        /// </summary>
        public static Database Create(string connectionName) {
            return Create(GetInternalConnectionStringSetting(connectionName));
        }

        public static ConnectionStringSettings GetInternalConnectionStringSetting(string connectionName) {
            // Name matching is exact and case-sensitive, and the first internal entry with the
            // name wins over the configuration file's connection strings.
            return InternalConnectionStringSettings.FirstOrDefault(x => x.Name == connectionName) ?? ConfigurationManager.ConnectionStrings[connectionName];
        }

        public static void AddInternalConnectionStringSettings(string name, string databaseType, string connectionString) {
            // Names are not checked for duplicates, so an earlier entry with the same name shadows
            // a later one.
            InternalConnectionStringSettings.Add(new ConnectionStringSettings(name, connectionString, databaseType));
        }

        /// <summary>
        /// The name goes through QuoteColumn, so embedded double quotes are doubled and the name is
        /// treated as one identifier.
        /// </summary>
        public virtual void CreateDatabase(string dbName) {
            this.Exec("CREATE DATABASE " + this.QuoteColumn(dbName));
        }
        public virtual void DropDatabase(string dbName) {
            this.Exec("DROP DATABASE " + this.QuoteColumn(dbName));
        }

        /// <summary>
        /// All lines are joined with newlines into a single command that runs inside the current
        /// transaction, if any, and the command is disposed afterwards.
        /// </summary>
        public void Exec(params string[] sqlLines) {
            using(IDbCommand cmd = this.CreateCommand(sqlLines)) {
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Reading Connection here may open the connection. The command is bound to the current
        /// Transaction, which is null outside a transaction. The 1800-second timeout matches the
        /// command_timeout given to NHibernate.
        /// </summary>
        public EnhancedCommand CreateCommand(params string[] sqlLines) {
            var cmd = new EnhancedCommand(this.Connection.CreateCommand(), this);
            cmd.Transaction = this.Transaction;
            cmd.CommandText = sqlLines.StringJoin(Environment.NewLine);
            cmd.CommandTimeout = 30 * 60; //30 minutes
            return cmd;
        }

        /// <summary>
        /// Only one transaction is tracked. The Begin methods overwrite it, and Commit and Rollback
        /// set it back to null; calling them with no transaction open throws
        /// NullReferenceException.
        /// </summary>
        protected DbTransaction Transaction { get; set; }

        /// <summary>
        /// Uses the Serializable level; ApplyStructure, DeleteAllData and DropEverything go through
        /// this method.
        /// </summary>
        public void BeginTransaction() {
            DatabaseLogger.LogTransaction("Begin serializeable");
            this.Transaction = this.Connection.BeginTransaction(System.Data.IsolationLevel.Serializable);
        }
        /// <summary>
        /// Uses the level from ReadSnapshotIsolationLevel, which is Snapshot unless a subclass
        /// overrides it.
        /// </summary>
        public void BeginReadTransaction() {
            DatabaseLogger.LogTransaction("Begin read");
            this.Transaction = this.Connection.BeginTransaction(this.ReadSnapshotIsolationLevel);
        }
        /// <summary>
        /// Uses the ReadCommitted level.
        /// </summary>
        public void BeginWriteTransaction() {
            DatabaseLogger.LogTransaction("Begin write");
            this.Transaction = this.Connection.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
        }
        /// <summary>
        /// The field is cleared after commit so that InTransaction turns false and later commands
        /// run without a transaction.
        /// </summary>
        public void CommitTransaction() {
            DatabaseLogger.LogTransaction("Commit");
            this.Transaction.Commit();
            this.Transaction = null;
        }
        public void RollbackTransaction() {
            DatabaseLogger.LogTransaction("Rollback");
            this.Transaction.Rollback();
            this.Transaction = null;
        }

        public bool InTransaction {
            get { return this.Transaction != null; }
        }

        /// <summary>
        /// Lets nested code share a transaction. If one is already open, wasInTransaction is true
        /// and nothing is begun, and the matching CommitTransaction(true) or
        /// RollbackTransaction(true) does nothing, leaving the outer caller to finish. If none is
        /// open, this call owns the new transaction and the matching call ends it.
        /// </summary>
        public void BeginTransaction(out bool wasInTransaction) {
            wasInTransaction = this.InTransaction;
            if(!this.InTransaction) {
                this.BeginTransaction();
            }
        }
        public void CommitTransaction(bool wasInTransaction) {
            if(!wasInTransaction) {
                this.CommitTransaction();
            }
        }
        public void RollbackTransaction(bool wasInTransaction) {
            if(!wasInTransaction) {
                RollbackTransaction();
            }
        }

        /// <summary>
        /// PrepareToOpen runs before the properties are filled, the same hook the connection paths
        /// call before opening.
        /// </summary>
        public Dictionary<string, string> GetNHibernateProperties() {
            this.PrepareToOpen();

            var properties = new Dictionary<string, string>();
            this.SetNHibernateProperties(properties);
            return properties;
        }

        /// <summary>
        /// Upgrades the database to the structure's Version inside a transaction. Databases at the
        /// same or a newer version are left alone. Brand-new databases get the full structure, and
        /// every update method is recorded as applied without running it. Existing databases run
        /// pending before-updates, apply the structure, run pending after-updates and optionally
        /// drop *_obsolete objects. Any failure rolls back, but only if this call began the
        /// transaction.
        /// </summary>
        public virtual void ApplyStructure(IDatabaseStructure structure, bool dropObsolete = true) {
            // The target structure is built before the transaction starts, so errors here need no
            // rollback.
            var newStucture = structure.GetMetaDatabase();

            bool wasInTransaction;
            BeginTransaction(out wasInTransaction);
            try {
                // Evaluated before any meta table is created, so a database that already holds any
                // table, meta tables included, counts as existing.
                bool newDB = !this.GetTablesInternal().Any();

                Log.Debug("Started applying database schema");
                Log.Debug("New version: " + structure.Version);
                Log.Debug("Min compatible version: " + structure.MinCompatibleVersion);

                //Set up table for keeping track of the DB's update level
                var dataMeaningTable = new MetaTable(DataMeaningMetaTableName);
                // The meta table holds one row keyed by a Guid with the latest and minimum
                // compatible versions as 64-bit integers.
                dataMeaningTable.Columns.Add(new MetaColumn("Id", MetaColumnType.Guid, false, null));
                dataMeaningTable.PrimaryKey = new MetaPrimaryKey("Id");
                dataMeaningTable.Columns.Add(new MetaColumn("LatestVersion", MetaColumnType.Int64, false, null));
                dataMeaningTable.Columns.Add(new MetaColumn("MinCompatibleVersion", MetaColumnType.Int64, false, null));

                // Stays 0 on a new database; it only feeds the "(old -> new)" text of the wrapped
                // error.
                long existingVersion = 0L;
                if(!this.TableExists(DataMeaningMetaTableName)) {
                    Log.Debug("New database");
                    this.CreateTable(dataMeaningTable);
                    InsertDataMeaningInfo(structure.Version, structure.MinCompatibleVersion);
                } else {
                    //Can't check min compatible version right now because we could be converting up from a really old ev version. We just have to hope they don't try downgrading.

                    existingVersion = this.GetDataMeaningLatestVersion();
                    Log.Debug(string.Format("Existing database (version {0})", existingVersion));
                    // Only a strictly higher version proceeds. With a stored version of 12, a
                    // structure Version of 12 or 11 commits and returns without running updates or
                    // applying the schema, while 13 continues.
                    if(structure.Version <= existingVersion) {
                        //We don't actually need to touch the database because the version number hasn't increased
                        this.CommitTransaction(wasInTransaction);
                        Log.Debug("No schema changes applied because version number did not increase");
                        return;
                    }
                    // The version row changes before any update runs, but within the same
                    // transaction, so a later failure rolls it back together with the updates.
                    UpdateDataMeaningInfo(structure.Version, structure.MinCompatibleVersion);
                }

                //Set up table for tracking applied updates
                try {
                    var appliedUpdateTable = new MetaTable(AppliedUpdateMetaTableName);
                    appliedUpdateTable.Columns.Add(new MetaColumn("Id", MetaColumnType.Guid, false, null));
                    appliedUpdateTable.PrimaryKey = new MetaPrimaryKey("Id");
                    appliedUpdateTable.Columns.Add(new MetaColumn("MethodName", MetaColumnType.String255, false, null));
                    // Created only when absent, so update history from earlier runs is kept.
                    if(!this.TableExists(AppliedUpdateMetaTableName)) {
                        this.CreateTable(appliedUpdateTable);
                    }

                    //Create list of update
                    var updatesBeforeSchemaChange = new Dictionary<int, MethodInfo>();
                    var updatesAfterSchemaChange = new Dictionary<int, MethodInfo>();

                    //Get all methods with the Update attribute, and sort them by order
                    var methods = structure.GetType().GetMethods();
                    foreach(var method in methods) {
                        var attributes = method.GetCustomAttributes(typeof(UpdateAttribute), false);
                        // A method carrying more than one UpdateAttribute aborts the whole upgrade
                        // before any update runs.
                        if(attributes.Length > 1) {
                            throw new Exception("Database.ApplyStructure found more than one UpdateAttribute on method " + method.Name + ".");
                        }
                        if(attributes.Length == 1) {
                            // Only BeforeSchemaChange is kept apart. Every other group lands in
                            // one dictionary keyed by group value times 100000 plus position. For
                            // example, group value 2 with position 3 gives key 200003, which sorts
                            // after every position of group value 1 as long as positions stay
                            // below 100000.
                            if(((UpdateAttribute)attributes[0]).UpdateGroup == UpdateGroup.BeforeSchemaChange) {
                                // Two methods with the same position in one group make
                                // Dictionary.Add throw before any update runs.
                                updatesBeforeSchemaChange.Add(((UpdateAttribute)attributes[0]).PositionWithinGroup, method);
                            } else {
                                // Ordered by group (in the order UpdateGroup declares them), then by position
                                // within the group, so two groups may use the same positions.
                                updatesAfterSchemaChange.Add((int)((UpdateAttribute)attributes[0]).UpdateGroup * 100000 + ((UpdateAttribute)attributes[0]).PositionWithinGroup, method);
                            }
                        }
                    }

                    //check signatures of update methods
                    foreach(var method in updatesBeforeSchemaChange.Concat(updatesAfterSchemaChange).Select(x => x.Value)) {
                        // Each tagged method must take exactly one parameter whose declared type
                        // is Database itself; this is checked for all methods before any of them
                        // is invoked.
                        var parameters = method.GetParameters();
                        if(parameters.Length != 1 || parameters[0].ParameterType != typeof(Database)) {
                            throw new Exception("Database.ApplyStructure: Method " + method.Name + "was tagged with and UpdateAttribute, but had an incorrect signature. Update methods must take one parameter of type Database.");
                        }
                    }

                    // On a new database the updates describe changes the fresh schema already
                    // contains, so they are only recorded. The structure is then applied, and
                    // DropObsolete is not called on this path.
                    if(newDB) {
                        //First time running an update on a new database
                        //We don't need to bother with any updates, so just set all of them as applied
                        foreach(var method in updatesBeforeSchemaChange.Concat(updatesAfterSchemaChange).Select(x => x.Value)) {
                            SetUpdateMethodAsApplied(method.Name);
                        }

                        //Create the new database structure
                        newStucture.ApplyTo(this);
                    } else {
                        // Sorted by ascending position, so lower positions run first.
                        var sortedUpdatesBeforeSchemaChange = updatesBeforeSchemaChange.OrderBy(x => x.Key).Select(x => x.Value);
                        Log.Debug("Started database upgrades before schema changes");
                        foreach(var method in sortedUpdatesBeforeSchemaChange) {
                            // The applied list is re-read from the table for every method, so a
                            // record written earlier in the loop is seen. Matching is by method
                            // name alone.
                            var alreadyApplied = GetAppliedUpdateMethods();
                            if(!alreadyApplied.Contains(method.Name)) {
                                Log.Debug("Appying method " + method.Name);
                                // Invoked on the structure instance with this database as the
                                // argument. Exceptions thrown inside arrive wrapped in
                                // TargetInvocationException, with the original exception kept as
                                // its inner exception.
                                method.Invoke(structure, new object[] { this });
                                SetUpdateMethodAsApplied(method.Name);
                            }
                        }
                        Log.Debug("Finished database upgrades before schema changes");

                        //create the new database structure
                        newStucture.ApplyTo(this);

                        //run update methods marked 'AfterUpdate'
                        var sortedUpdatesAfterSchemaChange = updatesAfterSchemaChange.OrderBy(x => x.Key).Select(x => x.Value);
                        Log.Debug("Started database upgrades after schema changes");
                        // Runs after the target structure has been applied, in key order, so
                        // update groups run in their declared order and by position within each
                        // group.
                        foreach(var method in sortedUpdatesAfterSchemaChange) {
                            var alreadyApplied = GetAppliedUpdateMethods();
                            if(!alreadyApplied.Contains(method.Name)) {
                                Log.Debug("Applying method " + method.Name);
                                method.Invoke(structure, new object[] { this });
                                SetUpdateMethodAsApplied(method.Name);
                            }
                        }
                        Log.Debug("Finished database upgrades after schema changes");

                        // Runs only on the upgrade path, after every update, so updates can still
                        // read *_obsolete tables and columns before they are dropped.
                        if(dropObsolete) {
                            this.DropObsolete();
                        }
                    }

                    // Ends the transaction only when this call began it.
                    this.CommitTransaction(wasInTransaction);
                    Log.Debug("Finished applying database schema");
                } catch(Exception ex) {
                    // The message carries the version step, for example "(12 -> 13)", followed by
                    // the inner message; the original exception is kept as the inner exception.
                    throw new Exception("An error was encountered while attempting to upgrade your database. The database may be too old and not upgradable. " + String.Format("({0} -> {1}) ", existingVersion, structure.Version) + ex.Message, ex);
                }

            } catch {
                // Rolls back only a transaction this call began; an outer caller's transaction
                // stays open for that caller to end.
                this.RollbackTransaction(wasInTransaction);
                throw;
            }
        }

        /// <summary>
        /// Reads the first row only, because the meta table holds a single row. An empty table
        /// makes the row index throw, and the cast requires the provider to return a 64-bit
        /// integer.
        /// </summary>
        public long GetDataMeaningLatestVersion() {
            using(var cmd = this.CreateCommand()) {
                cmd.CommandText = "select " + this.QuoteColumn("LatestVersion") + " from " + this.QuoteTable(DataMeaningMetaTableName);
                var table = cmd.ExecuteDataTable();
                return (long)table.Rows[0]["LatestVersion"];
            }
        }

        /// <summary>
        /// Same single-row read as GetDataMeaningLatestVersion, for the minimum compatible version
        /// column.
        /// </summary>
        public long GetDataMeaningMinCompatibleVersion() {
            using(var cmd = this.CreateCommand()) {
                cmd.CommandText = "select " + this.QuoteColumn("MinCompatibleVersion") + " from " + this.QuoteTable(DataMeaningMetaTableName);
                var table = cmd.ExecuteDataTable();
                return (long)table.Rows[0]["MinCompatibleVersion"];
            }
        }

        /// <summary>
        /// First reads the Id of the first row, then updates that row by Id with parameterized
        /// values, leaving any other rows untouched.
        /// </summary>
        protected void UpdateDataMeaningInfo(long latestVersion, long minCompatableVersion) {
            Guid id;
            using(var cmd = this.CreateCommand()) {
                cmd.CommandText = "select " + this.QuoteColumn("Id") + " from " + this.QuoteTable(DataMeaningMetaTableName);
                var table = cmd.ExecuteDataTable();
                id = (Guid)table.Rows[0]["Id"];
            }

            using(var cmd = this.CreateCommand()) {
                cmd.CommandText =
                    string.Format("update {0} set {1}={2}, {3}={4} where {5}={6}",
                        this.QuoteTable(DataMeaningMetaTableName),
                        this.QuoteColumn("LatestVersion"), cmd.Parameter(latestVersion),
                        this.QuoteColumn("MinCompatibleVersion"), cmd.Parameter(minCompatableVersion),
                        this.QuoteColumn("Id"), cmd.Parameter(id));
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Each call adds a row with a fresh random Guid as its Id; ApplyStructure calls it only
        /// when the meta table has just been created.
        /// </summary>
        protected void InsertDataMeaningInfo(long latestVersion, long minCompatableVersion) {
            using(var cmd = this.CreateCommand()) {
                cmd.CommandText =
                    string.Format("insert into {0} ({1},{2},{3}) values ({4},{5},{6})",
                        this.QuoteTable(DataMeaningMetaTableName),
                        this.QuoteColumn("Id"), this.QuoteColumn("LatestVersion"), this.QuoteColumn("MinCompatibleVersion"),
                        cmd.Parameter(Guid.NewGuid()), cmd.Parameter(latestVersion), cmd.Parameter(minCompatableVersion));
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The query runs fully before the command is disposed. The returned sequence projects the
        /// in-memory rows, so it can still be enumerated afterwards, and each call queries the
        /// table again.
        /// </summary>
        protected IEnumerable<string> GetAppliedUpdateMethods() {
            using(var cmd = this.CreateCommand()) {
                cmd.CommandText = "select * from " + this.QuoteTable(AppliedUpdateMetaTableName);
                var table = cmd.ExecuteDataTable();
                return table.Select().Select(x => (string)x["MethodName"]);
            }
        }

        /// <summary>
        /// Each call inserts a new row with a fresh Guid and does no duplicate check, so callers
        /// consult GetAppliedUpdateMethods first.
        /// </summary>
        protected void SetUpdateMethodAsApplied(string methodName) {
            using(var cmd = this.CreateCommand()) {
                cmd.CommandText =
                            String.Format("insert into {0} ({1}, {2}) values ({3}, {4})",
                              this.QuoteTable(AppliedUpdateMetaTableName),
                              QuoteColumn("Id"),
                              QuoteColumn("MethodName"),
                              cmd.Parameter(Guid.NewGuid()),
                              cmd.Parameter(methodName));
                cmd.ExecuteNonQuery();
            }

        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so an override that adds one of these keys
        /// after calling the base method would throw. The timeout of 1800 seconds matches
        /// CreateCommand.
        /// </summary>
        protected virtual void SetNHibernateProperties(Dictionary<string, string> properties) {
            properties.Add("connection.provider", "MelveTec.NHibernateExtensions.DatabaseConnectionProvider, MelveTec");
            properties.Add("proxyfactory.factory_class", "SelviTia.Support.ModellerProxyFactoryFactory, SelviTia.Support");
            properties.Add("prepare_sql", "true");
            properties.Add("command_timeout", "1800");

            properties.Add("connection.connection_string", this.ConnectionString);
        }

        /// <summary>
        /// The schema name is quoted as an identifier with QuoteColumn.
        /// </summary>
        public virtual void CreateSchema(string schemaName) {
            this.Exec("CREATE SCHEMA " + this.QuoteColumn(schemaName));
        }

        public virtual void DropSchema(string schemaName) {
            this.Exec("DROP SCHEMA " + this.QuoteColumn(schemaName));
        }

        /// <summary>
        /// The comparison is exact and case-sensitive against the names the provider returns.
        /// </summary>
        public bool SchemaExists(string schemaName) {
            return this.GetSchemas().Contains(schemaName);
        }

        /// <summary>
        /// Copied into an array, so the result does not query the database again when enumerated.
        /// </summary>
        public IEnumerable<string> GetColumnNames(MetaTableName table) {
            return this.GetColumns(table).Select(c => c.Name).ToArray();
        }

        /// <summary>
        /// A null schema gives the quoted name alone; schema s and name t give "s"."t", each part
        /// quoted separately.
        /// </summary>
        public virtual string QuoteTable(MetaTableName table) {
            if(table == null) {
                throw new ArgumentNullException("table");
            }
            if(table.Schema == null) {
                return this.QuoteColumn(table.Name);
            } else {
                return this.QuoteColumn(table.Schema) + "." + this.QuoteColumn(table.Name);
            }
        }

        /// <summary>
        /// Uses ANSI double-quote quoting and doubles any embedded quote, so a"b becomes "a""b".
        /// Providers with other identifier quoting can override this.
        /// </summary>
        public virtual string QuoteColumn(string column) {
            if(column == null) {
                throw new ArgumentNullException("column");
            }
            return "\"" + column.Replace("\"", "\"\"") + "\"";
        }

        public abstract string GetTypeName(MetaDbType type);

        public abstract string GetDefaultValue(MetaDefaultValue value);

        /// <summary>
        /// Prefix for named parameter placeholders in generated SQL, used by
        /// SelectConstraintCommand and AlterColumnType.
        /// </summary>
        public abstract string ParameterPrefix { get; }

        public abstract DbConnection CreateConnection();

        public abstract DbDataAdapter CreateAdapter();

        /// <summary>
        /// LockTable skips execution when this returns null or an empty string.
        /// </summary>
        protected internal abstract string GenerateLockTableSQL(MetaTableName tableName, TableLockLevel level);

        public abstract void RenameColumn(MetaTableName table, string oldColumn, string newColumn);
        public abstract void AlterNotNullConstraint(MetaTableName table, string column, bool nullable);
        public abstract void AlterDefault(MetaTableName table, string column, MetaDefaultValue defaultValue);

        public abstract bool DatabaseExists(string databaseName);

        public abstract void DisableForeignKeys();

        public abstract void EnableForeignKeys();

        /// <summary>
        /// The raw table list, meta tables included. TableExists and ApplyStructure's new-database
        /// check use it directly, while GetTables filters it.
        /// </summary>
        protected abstract IEnumerable<MetaTableName> GetTablesInternal();
        public abstract IEnumerable<string> GetSchemas();

        /// <summary>
        /// GetColumns calls this for each information_schema row with that row's type details and
        /// default value.
        /// </summary>
        protected abstract MetaDbType MapStringToMetaDbType(string type, long? characterLength, int? numericPrecision, int? numericScale, object columnDefault);

        /// <summary>
        /// Called before the connection string is assigned in both open paths and in
        /// GetNHibernateProperties; the default does nothing.
        /// </summary>
        protected virtual void PrepareToOpen() { }

        public abstract string DefaultSchema { get; }

        /// <summary>
        /// GetForeignKeys reads columns named constraint_name, table_schema, table_name,
        /// fkey_to_schema, fkey_to_table, fkey_from_column and fkey_to_column from the result.
        /// CheckForeignKeys passes a null table.
        /// </summary>
        protected abstract DataTable GetForeignKeyDataTable(MetaTableName table);

        public abstract void CreateRecursiveView(MetaTableName table, string idColumn, string parentColumn, MetaTableName ancestorView, string descendantColumn, string ancestorColumn, string depthColumn);

        public abstract IEnumerable<MetaIndex> GetIndexes(MetaTableName tableName);

        public abstract string SampleConnectionString { get; }

        public abstract string LengthFunction { get; }

        public abstract void CreateTrigger(MetaTrigger trigger);

        public abstract void DeleteTrigger(MetaTrigger trigger);

        /// <summary>
        /// GenerateIdentifier falls back to a shorter name when the full one exceeds this length.
        /// </summary>
        public abstract int MaxIdentifierLength { get; }

        /// <summary>
        /// Splits on ';' and then '='. Only segments with exactly one '=' can match, and the key
        /// must match exactly with no trimming. "Server=a;Database=b" with identifier "Database"
        /// gives "b", while a value that itself contains '=' is never returned and yields null.
        /// </summary>
        public static string ParseConnectionStringVariable(string connectionString, string identifier) {
            var splitVariables = connectionString.Split(';');
            foreach(var variable in splitVariables) {
                var splitVariable = variable.Split('=');
                if(splitVariable.Length == 2 && splitVariable[0] == identifier) {
                    return splitVariable[1];
                }
            }
            return null;
        }
        /// <summary>
        /// Every segment whose key matches gets the new value; otherwise the pair is appended.
        /// ("A=1;B=2;", "B", "9") gives "A=1;B=9", and ("A=1;B=2;", "C", "9") gives "A=1;B=2;C=9".
        /// Splitting at the first '=' only means that an existing value containing '=' is still
        /// replaced.
        /// </summary>
        public static string SetConnectionStringVariable(string connectionString, string identifier, string value) {
            var splitVariables = connectionString.Split(';');
            string newConnection = "";
            bool set = false;
            foreach(var variable in splitVariables) {
                if(variable.Length == 0) {
                    continue;
                }
                var splitVariable = variable.Split(new[] { '=' }, 2);
                if(splitVariable.Length == 2 && splitVariable[0] == identifier) {
                    newConnection += splitVariable[0] + "=" + value;
                    set = true;
                } else {
                    // Other segments are kept exactly as they are, including any text after a
                    // second '='. Empty segments are skipped.
                    newConnection += variable;
                }
                newConnection += ";";
            }
            // Trailing separators are removed before a possible append, so the result never ends
            // in ';' and the appended pair is not preceded by ";;".
            newConnection = newConnection.TrimEnd(';');
            if(!set) {
                newConnection = newConnection + ";" + identifier + "=" + value;
            }
            return newConnection;
        }

        /// <summary>
        /// Delegates to the MetaTable, which generates the DDL for this database.
        /// </summary>
        public void CreateTable(MetaTable table) {
            table.Create(this);
        }

        /// <summary>
        /// Wraps any failure with the column and table name and keeps the original as the inner
        /// exception.
        /// </summary>
        public void CreateColumn(MetaTableName table, MetaColumn column) {
            try {
                this.Exec("ALTER TABLE " + this.QuoteTable(table) + " ADD " + column.SqlDefinition(this));
            } catch(Exception ex) {
                throw new Exception("Error creating column " + column + " on table " + table.Name, ex);
            }
        }

        /// <summary>
        /// Queries the database's current columns on each call.
        /// </summary>
        public bool ColumnExists(MetaTableName table, string columnName) {
            var columns = this.GetColumns(table);
            return columns.Contains(columnName);
        }

        /// <summary>
        /// A null schema resolves to this provider's DefaultSchema, which the information_schema
        /// queries need as a concrete value.
        /// </summary>
        public string Schema(MetaTableName table) {
            if(table.Schema == null) {
                return this.DefaultSchema;
            } else {
                return table.Schema;
            }
        }

        /// <summary>
        /// Queries the full table list on each call and compares with MetaTableName equality.
        /// </summary>
        public bool TableExists(MetaTableName table) {
            return this.GetTablesInternal().Contains(table);
        }

        /// <summary>
        /// Providers that return null or an empty string from GenerateLockTableSQL get no lock
        /// statement.
        /// </summary>
        public virtual void LockTable(MetaTableName tableName, TableLockLevel level) {
            var lockSql = GenerateLockTableSQL(tableName, level);
            if(!string.IsNullOrEmpty(lockSql)) {
                Exec(lockSql);
            }
        }

        public virtual void CreateForeignConstraint(MetaForeignKey foreignKey) {
            this.Exec("ALTER TABLE " + QuoteTable(foreignKey.Table) + " ADD " + foreignKey.SqlDefinition(this));
        }

        /// <summary>
        /// Drops every constraint on the table that equals the given key, using the constraint name
        /// read from the database; if none matches, no statement runs.
        /// </summary>
        public virtual void DropForeignConstraint(MetaForeignKey foreignKey) {
            var keys = this.GetForeignKeys(foreignKey.Table);
            var existing = keys.Where(fKey => fKey.Equals(foreignKey));
            foreach(var key in existing) {
                this.Exec("ALTER TABLE " + QuoteTable(foreignKey.Table) + " DROP CONSTRAINT " + QuoteColumn(key.ConstraintName));
            }
        }

        /// <summary>
        /// The constraint clause comes from UniqueConstraintSqlDefinition, so an override there
        /// changes this statement too.
        /// </summary>
        public virtual void CreateUniqueConstraint(MetaTableName table, MetaUniqueConstraint uniqueConstraint) {
            this.Exec("ALTER TABLE " + QuoteTable(table) + " ADD " + this.UniqueConstraintSqlDefinition(uniqueConstraint));
        }

        /// <summary>
        /// Drops by the names read from the database for each matching constraint; if none matches,
        /// nothing runs.
        /// </summary>
        public virtual void DropUniqueConstraint(MetaTableName table, MetaUniqueConstraint uniqueConstraint) {
            var uniqueConstraints = this.GetUniqueConstraints(table);
            var existing = uniqueConstraints.Where(conn => conn.Equals(uniqueConstraint));
            foreach(var constraint in existing) {
                this.Exec("ALTER TABLE " + this.QuoteTable(table) + " DROP CONSTRAINT " + this.QuoteColumn(constraint.ConstraintName));
            }
        }

        /// <summary>
        /// An index without a name gets one from GenerateIdentifier with the INDEX_ prefix.
        /// </summary>
        public virtual void CreateIndex(MetaTableName table, MetaIndex index) {
            var indexName = index.IndexName ?? this.GenerateIdentifier(table, index.Columns, "INDEX_");
            this.Exec("CREATE INDEX " + QuoteColumn(indexName) + " ON " + QuoteTable(table) + " (" + QuoteColumns(index.Columns) + ")");
        }

        public virtual void DropIndex(MetaTableName table, MetaIndex index) {
            var indexes = this.GetIndexes(table);
            var existing = indexes.Where(i => i.Equals(index));
            foreach(var toRemove in existing) {
                // The index name is qualified with the table's schema through QuoteTable.
                this.Exec("DROP INDEX " + this.QuoteTable(new MetaTableName(table.Schema, toRemove.IndexName)));
            }
        }

        /// <summary>
        /// Throws when the table has no primary key, so callers that are unsure check with
        /// GetPrimaryKey first, as AlterPrimaryConstraint does.
        /// </summary>
        public virtual void DropPrimaryConstraint(MetaTableName table) {
            var pk = this.GetPrimaryKey(table);
            if(pk == null) {
                throw new Exception("There is no primary key to remove on table: " + table);
            }
            this.Exec("ALTER TABLE " + this.QuoteTable(table) + " DROP CONSTRAINT " + this.QuoteColumn(pk.ConstraintName));
        }

        public virtual void DropTable(MetaTableName table) {
            this.Exec(string.Format("DROP TABLE {0}", this.QuoteTable(table)));
        }

        /// <summary>
        /// Joins the quoted names with commas and no spaces, for example "a","b".
        /// </summary>
        public string QuoteColumns(IEnumerable<string> columns) {
            return columns.Select(c => this.QuoteColumn(c)).StringJoin(",");
        }

        /// <summary>
        /// Disposes and clears only the connection, and may be called more than once. A later
        /// Connection access reopens when a connection string is set.
        /// </summary>
        public void Dispose() {
            if(_Connection != null) {
                _Connection.Dispose();
                _Connection = null;
            }
        }

        /// <summary>
        /// DBNull, null and the default schema all become a null schema, so tables in the default
        /// schema compare equal to names built with a null schema, such as the meta table names.
        /// Values that are not strings make the casts throw.
        /// </summary>
        public MetaTableName ParseTableName(object schema, object table) {
            if(schema == DBNull.Value || schema == null || ((string)schema) == this.DefaultSchema) {
                schema = null;
            }
            return new MetaTableName((string)schema, (string)table);
        }

        public virtual void DropColumn(MetaTableName tableName, string column) {
            this.Exec(String.Format("ALTER TABLE {0} DROP COLUMN {1}", QuoteTable(tableName), QuoteColumn(column)));
        }

        /// <summary>
        /// Works on GetTables, so the meta tables are never touched. A table whose name ends in
        /// "_obsolete" is dropped whole; otherwise only its columns with that suffix are dropped.
        /// </summary>
        internal void DropObsolete() {
            foreach(var table in this.GetTables()) {
                if(table.Name.EndsWith("_obsolete")) {
                    DropTable(table);
                } else {
                    var columns = GetColumns(table);
                    foreach(var column in columns) {
                        if(column.Name.EndsWith("_obsolete")) {
                            DropColumn(table, column.Name);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Groups rows by constraint name; the provider query decides row order, and the from and
        /// to column lists pair up by position. All rows of one constraint must name the same local
        /// and referenced table, or it throws, which includes the case where two tables share a
        /// constraint name.
        /// </summary>
        internal IEnumerable<MetaForeignKey> GetForeignKeys(MetaTableName table = null) {
            DataTable data = this.GetForeignKeyDataTable(table);
            var names = new Dictionary<string, MetaTableName>();
            //Foreign table is the table that is referenced
            var foreignTables = new Dictionary<string, MetaTableName>();
            var fromColumnsDict = new Dictionary<string, List<String>>();
            var toColumnsDict = new Dictionary<string, List<string>>();

            foreach(DataRow row in data.Rows) {
                var constraintName = (string)row["constraint_name"];
                var localTable = this.ParseTableName(row["table_schema"], row["table_name"]);
                var foreignTable = this.ParseTableName(row["fkey_to_schema"], row["fkey_to_table"]);
                if(!foreignTables.ContainsKey(constraintName)) {
                    names[constraintName] = localTable;
                    foreignTables[constraintName] = foreignTable;
                    fromColumnsDict[constraintName] = new List<string>();
                    toColumnsDict[constraintName] = new List<string>();
                } else {
                    if(foreignTable != foreignTables[constraintName]) {
                        throw new Exception("Constraint points to multiple foreign tables.");
                    }
                    if(localTable != names[constraintName]) {
                        throw new Exception("Constraint involved in multiple local tables.");
                    }
                }
                fromColumnsDict[constraintName].Add((string)row["fkey_from_column"]);
                toColumnsDict[constraintName].Add((string)row["fkey_to_column"]);
            }

            var list = new List<MetaForeignKey>();
            foreach(var key in names.Keys) {
                list.Add(new MetaForeignKey(key, names[key], fromColumnsDict[key], foreignTables[key], toColumnsDict[key]));
            }
            return list;
        }

        /// <summary>
        /// Only renames within one schema; the new name is given unqualified, as the RENAME TO
        /// syntax expects.
        /// </summary>
        public virtual void RenameTable(MetaTableName oldName, MetaTableName newName) {
            if(oldName.Schema != newName.Schema) {
                throw new NotImplementedException("Databases don't support changing table schemas through renames.");
            }
            Exec(String.Format("ALTER TABLE {0} RENAME TO {1}", QuoteTable(oldName), QuoteColumn(newName.Name)));
        }

        /// <summary>
        /// Reading this may open the connection.
        /// </summary>
        public virtual string CurrentDatabase {
            get { return Connection.Database; }
        }

        /// <summary>
        /// Foreign keys are disabled so that rows can be deleted in any table order. GetTables
        /// excludes the meta tables, so version and update history survive.
        /// </summary>
        public void DeleteAllData() {
            bool wasInTransaction;
            this.BeginTransaction(out wasInTransaction);
            try {
                this.DisableForeignKeys();
                foreach(var table in this.GetTables()) {
                    this.Exec("DELETE FROM " + this.QuoteTable(table));
                }
                this.EnableForeignKeys();
                this.CommitTransaction(wasInTransaction);
            } catch(Exception) {
                this.RollbackTransaction(wasInTransaction);
                throw;
            }
        }

        /// <summary>
        /// Rows arrive ordered by ordinal position, so the key columns keep their order; the
        /// constraint name comes from the last row. A table with no key returns null.
        /// </summary>
        public virtual MetaPrimaryKey GetPrimaryKey(MetaTableName table) {
            using(var cmd = this.SelectConstraintCommand(table, "PRIMARY KEY")) {
                var data = cmd.ExecuteDataTable();
                var columns = new List<string>();
                string constraintName = null;
                foreach(DataRow row in data.Rows) {
                    constraintName = (string)row["constraint_name"];
                    columns.Add((string)row["column_name"]);
                }
                if(columns.Count == 0) {
                    return null;
                } else {
                    var pk = new MetaPrimaryKey(columns.ToArray());
                    pk.ConstraintName = constraintName;
                    return pk;
                }
            }
        }

        /// <summary>
        /// A null key is ignored.
        /// </summary>
        protected virtual void CreatePrimaryConstraint(MetaTableName table, MetaPrimaryKey primaryKey) {
            if(primaryKey != null) {
                this.Exec("ALTER TABLE " + this.QuoteTable(table) + " ADD " + primaryKey.SqlDefinition(this));
            }
        }
        /// <summary>
        /// Drops any existing key and then creates the new one; passing null only drops it.
        /// </summary>
        public void AlterPrimaryConstraint(MetaTableName table, MetaPrimaryKey primaryKey) {
            var existingPrimaryKey = this.GetPrimaryKey(table);
            if(existingPrimaryKey != null) {
                this.DropPrimaryConstraint(table);
            }
            if(primaryKey != null) {
                this.CreatePrimaryConstraint(table, primaryKey);
            }
        }

        /// <summary>
        /// Hides internal and meta tables and sorts by schema, with null first, then by name.
        /// </summary>
        public IEnumerable<MetaTableName> GetTables() {
            return this.GetTablesInternal().Where(t => !this.IsInternalTable(t) && !this.IsStructureTable(t)).OrderBy(t => t.Schema).ThenBy(t => t.Name);
        }
        public IEnumerable<MetaTableName> GetTablesIncludingStructure() {
            return this.GetTablesInternal().Where(t => !this.IsInternalTable(t)).OrderBy(t => t.Schema).ThenBy(t => t.Name);
        }

        /// <summary>
        /// Queries information_schema.columns in ordinal order with @-named parameters. Row fields
        /// are read in upper case, which works because DataRow column lookup falls back to a
        /// case-insensitive match. A null nullability value makes .Value throw.
        /// </summary>
        public virtual MetaColumnCollection GetColumns(MetaTableName table) {
            var dbColumns = new MetaColumnCollection();
            using(var cmd = this.CreateCommand()) {
                cmd.CommandText =
                    @"select column_name, column_default, is_nullable, data_type, character_maximum_length, numeric_precision, numeric_scale from information_schema.columns
                    where table_schema = @schema and table_name = @table
                    order by ordinal_position";
                cmd.CreateParameter("@schema", this.Schema(table));
                cmd.CreateParameter("@table", table.Name);
                var columns = cmd.ExecuteDataTable();
                foreach(DataRow row in columns.Rows) {
                    string dbType = (string)row["DATA_TYPE"];
                    var characterLength = NullableConverter.ToNullableLong(row["CHARACTER_MAXIMUM_LENGTH"]);
                    var numericPrecision = NullableConverter.ToNullableInt(row["NUMERIC_PRECISION"]);
                    var numericScale = NullableConverter.ToNullableInt(row["NUMERIC_SCALE"]);

                    var metaType = new MetaColumnType(this.MapStringToMetaDbType(dbType, characterLength, numericPrecision, numericScale, row["COLUMN_DEFAULT"]), characterLength, numericPrecision, numericScale);
                    dbColumns.Add(new MetaColumn(
                            (string)row["COLUMN_NAME"],
                            metaType,
                            NullableConverter.ToNullableBool(row["IS_NULLABLE"]).Value,
                            TranslateDatabaseDefaultToMetaDefaultValue(metaType, row["COLUMN_DEFAULT"])
                    ));
                }
            }
            return dbColumns;
        }

        /// <summary>
        /// Hook for providers whose default expressions need translating; the base passes the raw
        /// value to MetaDefaultValue.Create.
        /// </summary>
        protected virtual MetaDefaultValue TranslateDatabaseDefaultToMetaDefaultValue(MetaColumnType columnType, object value) {
            return MetaDefaultValue.Create(columnType, value);
        }

        /// <summary>
        /// The constraint type is placed in the SQL as a literal and comes only from callers in
        /// this class ("PRIMARY KEY", "UNIQUE"), while schema and table are passed as parameters.
        /// The caller owns and disposes the returned command.
        /// </summary>
        private EnhancedCommand SelectConstraintCommand(MetaTableName tableName, string constraintType) {
            var cmd = this.CreateCommand();
            cmd.CommandText =
                @"select
                    tc.constraint_name as constraint_name,
                    tc.table_schema as table_schema,
                    tc.table_name as table_name,
                    kcu.column_name as column_name,
                    ordinal_position as column_order
                from information_schema.table_constraints tc
                inner join information_schema.key_column_usage kcu on tc.constraint_schema = kcu.constraint_schema and tc.constraint_name = kcu.constraint_name and tc.table_name = kcu.table_name
                where constraint_type = '" + constraintType + @"'
                and tc.table_schema = " + this.ParameterPrefix + "schema" + @" and tc.table_name = " + this.ParameterPrefix + "table" + @" order by tc.table_schema, tc.table_name, ordinal_position";
            cmd.CreateParameter("schema", this.Schema(tableName));
            cmd.CreateParameter("table", tableName.Name);
            return cmd;
        }

        /// <summary>
        /// Collects columns under each constraint name in ordinal order. The dictionary is filled
        /// before the command is disposed, so the lazily projected result can still be enumerated.
        /// </summary>
        public virtual IEnumerable<MetaUniqueConstraint> GetUniqueConstraints(MetaTableName tableName) {
            using(var cmd = this.SelectConstraintCommand(tableName, "UNIQUE")) {
                var dict = new Dictionary<string, List<string>>();
                var data = cmd.ExecuteDataTable();
                foreach(DataRow row in data.Rows) {
                    var constraintName = (string)row["constraint_name"];
                    var columnName = (string)row["column_name"];
                    if(!dict.ContainsKey(constraintName)) {
                        dict[constraintName] = new List<string>();
                    }
                    dict[constraintName].Add(columnName);
                }
                return dict.Select(kvp => new MetaUniqueConstraint(kvp.Value) { ConstraintName = kvp.Key });
            }
        }

        /// <summary>
        /// By default no table is treated as internal; providers override this to hide system
        /// tables from GetTables.
        /// </summary>
        protected virtual bool IsInternalTable(MetaTableName tableName) {
            return false;
        }

        /// <summary>
        /// The two meta tables are structure tables; GetTables hides them and
        /// GetTablesIncludingStructure keeps them.
        /// </summary>
        protected virtual bool IsStructureTable(MetaTableName tableName) {
            return tableName == DataMeaningMetaTableName
                || tableName == AppliedUpdateMetaTableName;
        }

        /// <summary>
        /// For each foreign key, looks for local rows whose key columns are all non-null but which
        /// have no matching referenced row. For a key (A,B) referencing (X,Y), the query checks A
        /// and B for null and compares A=X and B=Y. The first constraint with such rows throws.
        /// </summary>
        public void CheckForeignKeys() {
            foreach(var fk in this.GetForeignKeys((MetaTableName)null)) {
                using(var cmd = this.CreateCommand()) {
                    var nonNull = fk.Columns.Select(c => "localtable." + this.QuoteColumn(c) + " is not null").StringJoin(" and ");
                    var columnPairs = fk.Columns.Select((c, i) => "localtable." + this.QuoteColumn(c) + " = reftable." + this.QuoteColumn(fk.ReferencedColumns.ElementAt(i))).StringJoin(" and ");
                    cmd.CommandText = string.Format("select * from {0} as localtable where {1} and not exists(select 1 from {2} as reftable where {3})",
                        this.QuoteTable(fk.Table),
                        nonNull,
                        this.QuoteTable(fk.ReferencedTable),
                        columnPairs);
                    var data = cmd.ExecuteDataTable();
                    if(data.Rows.Count > 0) {
                        throw new Exception("Foreign key violation detected for constraint: " + fk.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// The lookup compares the given name with lower-cased table names, so only a lower-case
        /// argument can match. Single throws when none or several tables match. Rows are read and
        /// discarded, so the method only shows whether the table can be read.
        /// </summary>
        public void CheckData(string tableName) {
            var table = GetTablesInternal().Single(t => t.Name.ToLowerInvariant() == tableName);
            using(var cmd = this.CreateCommand("select * from " + QuoteTable(table))) {
                cmd.ExecuteDataTable();
            }
        }

        /// <summary>
        /// The base treats no exception as retryable; providers override this to flag errors such
        /// as serialization conflicts.
        /// </summary>
        public virtual bool ExceptionRequiresTransactionRetry(Exception ex) {
            return false;
        }

        /// <summary>
        /// The base returns the requested deferrability unchanged.
        /// </summary>
        public virtual MetaForeignKeyDeferrability GetDefaultDeferability(MetaForeignKeyDeferrability requestedDeferrability) {
            return requestedDeferrability;
        }

        /// <summary>
        /// Changes a column's type by copying values. A nullable column with a random five-digit
        /// suffix is added, each non-null value is converted and written by primary key, then the
        /// old column is dropped and the new one renamed. The table needs a primary key, and nulls
        /// stay null. The result remains nullable because no NOT NULL is reapplied here.
        /// </summary>
        public void AlterColumnType<T>(MetaTableName table, string column, MetaColumnType newType, Func<object, T> convert) {
            var primaryKey = new MetaTable(this, table).PrimaryKey.Columns;
            var tempColumn = column + "Temp" + CoreRandom.GetInt32WithDigits(5);
            //allow nulls while the column is temporary
            var newColumn = new MetaColumn(tempColumn, newType, true, null);

            this.CreateColumn(table, newColumn);
            using(var readCommand = this.CreateCommand()) {
                readCommand.CommandText = "SELECT " + this.QuoteColumn(column) + "," + this.QuoteColumns(primaryKey) + " FROM " + this.QuoteTable(table);
                // For a key (Id) and prefix @, this builds "Id"=@Id, so the update touches exactly
                // one row per key.
                string where = primaryKey.Select(c => this.QuoteColumn(c) + "=" + this.ParameterPrefix + c).StringJoin(" AND ");

                using(var writeCommand = this.CreateCommand()) {
                    writeCommand.CommandText = String.Format("UPDATE {0} SET {1} = {2}newValue WHERE {3}", this.QuoteTable(table),
                    this.QuoteColumn(tempColumn), this.ParameterPrefix, where);
                    writeCommand.CreateParameter("newValue");
                    // Parameter 0 is newValue and parameters 1..n follow the key order, matching
                    // row columns 1..n of the SELECT, whose column 0 is the old value.
                    primaryKey.ForEach(c => writeCommand.CreateParameter(c));

                    var rows = readCommand.ExecuteDataTable();
                    foreach(DataRow row in rows.Select()) {
                        if(row[0] != DBNull.Value) {
                            writeCommand.Parameters[0].Value = convert(row[0]);
                            int i;
                            for(i = 1; i <= primaryKey.Length; i++) {
                                writeCommand.Parameters[i].Value = row[i];
                            }
                            writeCommand.ExecuteNonQuery();
                        }
                    }
                }
            }
            this.DropColumn(table, column);
            this.RenameColumn(table, tempColumn, column);
        }

        /// <summary>
        /// Default no-op for providers without function support; GetFunctions likewise returns an
        /// empty list.
        /// </summary>
        public virtual void CreateFunction(MetaFunction metaFunction) { }

        public virtual void DropFunction(MetaFunction metaFunction) { }
        public virtual IEnumerable<MetaFunction> GetFunctions() {
            return new List<MetaFunction>();
        }

        /// <summary>
        /// Builds prefix, table, underscore-joined columns and a 32-character hex Guid. If that
        /// exceeds MaxIdentifierLength, it falls back to prefix plus Guid, for example INDEX_ plus
        /// 32 characters, 38 in all.
        /// </summary>
        protected virtual string GenerateIdentifier(MetaTableName table, string[] columns, string prefix) {
            var name = prefix + table.Name + "_" + string.Join("_", columns) + Guid.NewGuid().ToString().Replace("-", "");
            if(name.Length > this.MaxIdentifierLength) {
                name = prefix + Guid.NewGuid().ToString().Replace("-", "");
            }
            return name;
        }

        /// <summary>
        /// An empty name leaves out the CONSTRAINT clause, giving " UNIQUE (...)" with a leading
        /// space.
        /// </summary>
        public virtual string UniqueConstraintSqlDefinition(MetaUniqueConstraint constraint) {
            return string.Format("{0} UNIQUE ({1})",
                string.IsNullOrEmpty(constraint.ConstraintName) ? "" : "CONSTRAINT " + this.QuoteColumn(constraint.ConstraintName),
                this.QuoteColumns(constraint.Columns));
        }

        /// <summary>
        /// Reads the constraints from the in-memory table description, not from the database.
        /// </summary>
        public virtual IEnumerable<MetaUniqueConstraint> GetUniqueConstraints(MetaTable table) {
            return table.UniqueConstraints;
        }

        public virtual void CreateIndexes(MetaTable table) {
            foreach(var index in table.Indexes) {
                CreateIndex(table.Name, index);
            }
        }

        /// <summary>
        /// The base compares the constraints alone; overrides receive both tables for
        /// provider-specific equivalence.
        /// </summary>
        public virtual bool ConstraintsEquivalent(MetaTable table1, MetaUniqueConstraint constraint1, MetaTable table2, MetaUniqueConstraint constraint2) {
            return constraint1.Equals(constraint2);
        }

        /// <summary>
        /// An empty MetaDatabase is applied first, and then every table except internal ones is
        /// dropped, the meta tables included. All of it happens in one transaction.
        /// </summary>
        public void DropEverything() {
            bool wasInTransaction;
            this.BeginTransaction(out wasInTransaction);
            try {
                var database = new MetaDatabase();
                database.ApplyTo(this);

                foreach(var table in this.GetTablesIncludingStructure()) {
                    this.DropTable(table);
                }

                this.CommitTransaction(wasInTransaction);
            } catch {
                this.RollbackTransaction(wasInTransaction);
                throw;
            }
        }

        /// <summary>
        /// Reads the table's current definition and reports whether any primary key column has an
        /// auto-increment type.
        /// </summary>
        public virtual bool PrimaryKeyIsAutoInc(MetaTableName table) {
            var dbTable = new MetaTable(this, table);
            return dbTable.Columns.Where(c => dbTable.PrimaryKey.Columns.Contains(c.Name)).Any(c => c.Type.IsAutoIncType);
        }

        /// <summary>
        /// Hooks around primary key changes on auto-increment tables; the base implementations do
        /// nothing.
        /// </summary>
        public virtual void BeforeAutoIncPrimaryKeyChange(MetaTableName table) {
        }
        public virtual void AfterAutoIncPrimaryKeyChange(MetaTableName table) {
        }
    }
}
