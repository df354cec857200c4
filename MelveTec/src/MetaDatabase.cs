/*
 * Builds an in-memory schema model from one of three sources: mapped types turned into an
 * NHibernate configuration with auditing set up, a live database, or nothing at all. It exposes
 * the model as objects, tables and foreign keys. The table and foreign-key collections are both
 * built from the same object collection, so Objects must be assigned first. ApplyTo hands syncing
 * with a database over to the object collection.
 */
using System;
using System.Collections.Generic;
using MelveTec.Auditing;
using SelviTia.Support;

namespace MelveTec
{
	public class MetaDatabase
	{
		public MetaTableCollection Tables { get; private set; }
		public MetaForeignKeyCollection ForeignKeys { get; private set; }
		public MetaObjectCollection Objects { get; private set; }

		public MetaDatabase(IEnumerable<Type> types) : this(new ModelInformation(types))
		{

		}

		public MetaDatabase(ModelInformation modelInfo)
		{
            
            var config = ActiveRecordConfigurator.GetNHibernateConfiguration(modelInfo.Types);
            // Auditing is set up on the configuration before the object collection reads it, so
            // whatever InitAuditing adds to it is part of the model.
            AuditingConfiguration.InitAuditing(config, modelInfo);

		    // Assigned first because the next two collections take Objects as their source.
		    Objects = new MetaObjectCollection(config);
			Tables = new MetaTableCollection(Objects);
			ForeignKeys = new MetaForeignKeyCollection(Objects);
		}

		public MetaDatabase(Database database)
		{
			Objects = new MetaObjectCollection(database);
			Tables = new MetaTableCollection(Objects);
			ForeignKeys = new MetaForeignKeyCollection(Objects);
		}

        public MetaDatabase()
        {
            // Tables and ForeignKeys are built over this same empty list.
            Objects = new MetaObjectCollection();
            Tables = new MetaTableCollection(Objects);
            ForeignKeys = new MetaForeignKeyCollection(Objects);
        }

        internal void ApplyTo(Database database)
        {
            Objects.ApplyTo(database);
        }
    }
}
