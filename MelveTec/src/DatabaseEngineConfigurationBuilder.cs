/*
 * Fluent builder that fills in the settings of a DatabaseEngineConfiguration. Each method sets one
 * field and returns the builder, so a later call overwrites an earlier one. The implicit
 * conversion is the only way to produce the configuration. The defaults are: apply the structure
 * to all databases, register the engine, do not make it the default engine, and register every
 * type. The registration flag and the default-engine flag depend on each other: making the engine
 * the default also turns registration on, and turning registration off also clears the default.
 */
using Pleasant.Extensions;
using NHibernate.Envers;
using SelviTia.Support;
using System;
using System.Configuration;

namespace MelveTec
{
    public class DatabaseEngineConfigurationBuilder
    {
        private ConnectionInfo _connectionInfo;
        private ModelInformation _modelInformation;
        private IDatabaseStructure _databaseStructure;
        private IRevisionListener _revisionListener;
        private DatabaseCategory _applyStructureTo = DatabaseCategory.All;
        private bool _registerEngine = true;
        private bool _asDefaultEngine;
        /// <summary>
        /// Accepts every type, so the configuration constructor's non-null check holds even if
        /// FilterRegisteredTypes is never called.
        /// </summary>
        private Predicate<Type> _typeRegistrationFilter = _ => true;

        /// <summary>
        /// A connection is the only required setting; it throws ArgumentException if no ConnectTo
        /// overload was called.
        /// </summary>
        public static implicit operator DatabaseEngineConfiguration(DatabaseEngineConfigurationBuilder builder)
        {
            if (builder._connectionInfo == null)
            {
                throw new ArgumentException("Connection must configured prior to building the DatabaseEngineConfiguration");
            }
            return new DatabaseEngineConfiguration(builder._connectionInfo, builder._modelInformation, builder._databaseStructure, builder._revisionListener, builder._applyStructureTo, builder._registerEngine, builder._typeRegistrationFilter, builder._asDefaultEngine);
        }

        public DatabaseEngineConfigurationBuilder ConnectTo(string connectionName)
        {
            if (String.IsNullOrEmpty(connectionName))
            {
                throw new ArgumentNullException("connectionName");
            }
            // Looks up the named connection through Database and converts the result to
            // ConnectionInfo.
            this._connectionInfo = (ConnectionInfo)Database.GetInternalConnectionStringSetting(connectionName);
            return this;
        }

        /// <summary>
        /// Goes through the ConnectionInfo overload, so its null check also applies here.
        /// </summary>
        public DatabaseEngineConfigurationBuilder ConnectTo(string databaseType, string connectionString)
        {
            return this.ConnectTo(new ConnectionInfo(databaseType, connectionString));
        }

        public DatabaseEngineConfigurationBuilder ConnectTo(ConnectionInfo connectionInfo)
        {
            if (connectionInfo == null)
            {
                throw new ArgumentNullException("connectionInfo");
            }
            this._connectionInfo = connectionInfo;
            return this;
        }

        public DatabaseEngineConfigurationBuilder ConnectTo(ConnectionStringSettings connectionStringSettings)
        {
            if (connectionStringSettings == null)
            {
                throw new ArgumentNullException("connectionStringSettings");
            }
            // Relies on ConnectionInfo's explicit conversion from ConnectionStringSettings.
            this._connectionInfo = (ConnectionInfo)connectionStringSettings;
            return this;
        }

        public DatabaseEngineConfigurationBuilder WithModelAndStructure(ModelDatabaseStructure modelDatabaseStructure)
        {
            // The same object supplies both the model information and the structure; a null
            // argument throws when GetModelInformation is called.
            return this.WithModel(modelDatabaseStructure.GetModelInformation()).WithStructure(modelDatabaseStructure);
        }

        public DatabaseEngineConfigurationBuilder WithModel(ModelInformation modelInformation)
        {
            this._modelInformation = modelInformation;
            return this;
        }

        public DatabaseEngineConfigurationBuilder WithStructure(IDatabaseStructure databaseStructure)
        {
            this._databaseStructure = databaseStructure;
            return this;
        }

        public DatabaseEngineConfigurationBuilder WithRevisionListener(IRevisionListener revisionListener)
        {
            this._revisionListener = revisionListener;
            return this;
        }

        public DatabaseEngineConfigurationBuilder ApplyStructureTo(DatabaseCategory category)
        {
            this._applyStructureTo = category;
            return this;
        }

        public DatabaseEngineConfigurationBuilder ApplyStructureToAll()
        {
            return this.ApplyStructureTo(DatabaseCategory.All);
        }

        public DatabaseEngineConfigurationBuilder ApplyStructureToNone()
        {
            return this.ApplyStructureTo(DatabaseCategory.None);
        }

        /// <summary>
        /// Turning registration off also clears the default flag, so an engine that is not
        /// registered is never marked as the default.
        /// </summary>
        public DatabaseEngineConfigurationBuilder RegisterEngine(bool registerEngine)
        {
            this._registerEngine = registerEngine;
            if (!this._registerEngine)
            {
                this._asDefaultEngine = false;
            }
            return this;
        }

        /// <summary>
        /// Also turns registration on, so calling RegisterEngine(false) afterwards undoes both
        /// settings.
        /// </summary>
        public DatabaseEngineConfigurationBuilder AsDefaultEngine()
        {
            this._registerEngine = true;
            this._asDefaultEngine = true;
            return this;
        }

        public DatabaseEngineConfigurationBuilder FilterRegisteredTypes(Predicate<Type> filterPredicate)
        {
            if (filterPredicate == null)
            {
                throw new ArgumentNullException("filterPredicate");
            }
            this._typeRegistrationFilter = filterPredicate;
            return this;
        }

        /// <summary>
        /// Copies every setting except AsDefaultEngine, so the builder keeps its current default
        /// flag; a null config throws NullReferenceException.
        /// </summary>
        public DatabaseEngineConfigurationBuilder FromEngineConfiguration(DatabaseEngineConfiguration config)
        {
            _connectionInfo = config.ConnectionInfo;
            _modelInformation = config.ModelInformation;
            _databaseStructure = config.DatabaseStructure;
            _revisionListener = config.RevisionListener;
            _applyStructureTo = config.ApplyStructureTo;
            _registerEngine = config.RegisterEngine;
            _typeRegistrationFilter = config.TypeRegistrationFilter;

            return this;
        }
    }
}
