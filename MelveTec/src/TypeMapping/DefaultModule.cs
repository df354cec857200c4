/*
 * Default type-mapping module. It registers the database engine registry, lazy blob persister, HQL
 * method generators, database providers, database factory and typed session factory services.
 * BuildDebug adds nothing beyond these.
 */
using NHibernate.Linq.Functions;
using MelveTec;
using MelveTec.Linq;
using MelveTec.Types;
using Pleasant.DependencyInjection;
using System;

namespace MelveTec.TypeMapping
{
    class DefaultModule : ITypeMappingModule
    {
        #region ITypeMappingModule Members

        public TypeMappingModuleLevel Level
        {
            get
            {
                // A new DefaultModuleLevel is returned on every read.
                return new DefaultModuleLevel();
            }
        }

        public void Build(TypeMappingCollection typeMappings)
        {
            // Only this mapping is given an explicit scope, Singleton; the others use the Register
            // default.
            typeMappings.Register<IDatabaseEngineRegistry, DatabaseEngineRegistry>(InstanceScope.Singleton);
            typeMappings.Register<ILazyBlobPersister, FileSystemLazyBlobPersister>();

            // Ten generators are registered under the same interface, one after another, so each
            // one becomes an IHqlGeneratorForMethod mapping.
            typeMappings.Register<IHqlGeneratorForMethod, ObjectEquals>();
			typeMappings.Register<IHqlGeneratorForMethod, AddHours>();
			typeMappings.Register<IHqlGeneratorForMethod, AddDays>();
			typeMappings.Register<IHqlGeneratorForMethod, StartOfYear>();
			typeMappings.Register<IHqlGeneratorForMethod, StartOfQuarter>();
            typeMappings.Register<IHqlGeneratorForMethod, StartOfMonth>();
            typeMappings.Register<IHqlGeneratorForMethod, StartOfDay>();
			typeMappings.Register<IHqlGeneratorForMethod, StartOfWeekSunday>();
			typeMappings.Register<IHqlGeneratorForMethod, StartOfWeekMonday>();
			typeMappings.Register<IHqlGeneratorForMethod, MelveTec.Linq.DayOfWeek>();
            // Three database providers, PostgreSQL, MSSQL and SQLite, are registered under one
            // interface in the same way.
            typeMappings.Register<IDatabaseProvider, DatabasePostgreSQLProvider>();
            typeMappings.Register<IDatabaseProvider, DatabaseMSSQLProvider>();
            typeMappings.Register<IDatabaseProvider, DatabaseSQLiteProvider>();
            typeMappings.Register<IDatabaseFactory, DatabaseFactory>();
            typeMappings.Register<MelveTec.Typed.TypedSessionFactoryServices>();
        }

        public void BuildDebug(TypeMappingCollection typeMappings)
        {
        }

        #endregion
    }
}
