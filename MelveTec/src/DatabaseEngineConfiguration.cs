/*
 * Immutable settings object that describes how a database engine is set up. It holds the
 * connection, the model and structure, the revision listener, where the structure is applied,
 * whether and how the engine is registered, and which types get registered. Only the connection
 * and the type filter are required. DatabaseEngineConfigurationBuilder is the fluent way to create
 * it.
 */
using NHibernate.Envers;
using SelviTia.Support;
using System;

namespace MelveTec
{
    public class DatabaseEngineConfiguration
    {
        public ConnectionInfo ConnectionInfo { get; private set; }
        public ModelInformation ModelInformation { get; private set; }
        public IDatabaseStructure DatabaseStructure { get; private set; }
        public IRevisionListener RevisionListener { get; private set; }
        public DatabaseCategory ApplyStructureTo { get; private set; }
        public bool RegisterEngine { get; private set; }
        /// <summary>
        /// Decides which types are registered; it can never be null.
        /// </summary>
        public Predicate<Type> TypeRegistrationFilter { get; private set; }
        public bool AsDefaultEngine { get; private set; }

        /// <summary>
        /// Delegates to the full constructor with asDefaultEngine set to false.
        /// </summary>
        [Obsolete("Use the ctor with 8 arguments")]
        public DatabaseEngineConfiguration(ConnectionInfo connectionInfo, ModelInformation modelInformation, IDatabaseStructure databaseStructure, IRevisionListener revisionListener, DatabaseCategory applyStructureTo, bool registerEngine, Predicate<Type> typeRegistrationFilter)
            : this(connectionInfo, modelInformation, databaseStructure, revisionListener, applyStructureTo, registerEngine, typeRegistrationFilter, false)
        {
        }

        /// <summary>
        /// The model information, database structure and revision listener may be null; the two
        /// required arguments throw ArgumentNullException when missing.
        /// </summary>
        public DatabaseEngineConfiguration(ConnectionInfo connectionInfo, ModelInformation modelInformation, IDatabaseStructure databaseStructure, IRevisionListener revisionListener, DatabaseCategory applyStructureTo, bool registerEngine, Predicate<Type> typeRegistrationFilter, bool asDefaultEngine)
        {
            if (connectionInfo == null)
            {
                throw new ArgumentNullException("connectionInfo");
            }
            if (typeRegistrationFilter == null)
            {
                throw new ArgumentNullException("typeRegistrationFilter");
            }

            ConnectionInfo = connectionInfo;
            ModelInformation = modelInformation;
            DatabaseStructure = databaseStructure;
            RevisionListener = revisionListener;
            ApplyStructureTo = applyStructureTo;
            RegisterEngine = registerEngine;
            TypeRegistrationFilter = typeRegistrationFilter;
            AsDefaultEngine = asDefaultEngine;
        }
    }
}
