/*
 * Holds a flat list of schema objects and reconciles it with a live database. The list is filled
 * either from a database (tables, foreign keys and functions) or from an NHibernate configuration
 * (tables and their foreign keys). Both paths then link each foreign key to its two tables and
 * each trigger to its table as dependencies. ApplyTo matches the model against a fresh read of the
 * database by identifier. It drops database objects the model lacks, along with their dependants,
 * then updates changed objects after dropping whatever depends on them, and finally creates
 * everything still missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pleasant;
using Pleasant.Algorithms;
using NHibernate.Cfg;
using NHibernate.Mapping;
using NHibernate.Dialect;

namespace MelveTec
{
	public class MetaObjectCollection : List<MetaObject>
	{
		public MetaObjectCollection() {}

		public MetaObjectCollection(Database database) : this()
		{
			foreach (MetaTableName tableName in database.GetTables())
				this.Add(new MetaTable(database, tableName));
			this.AddRange(database.GetForeignKeys());
			this.AddRange(database.GetFunctions());

			SetUpWellKnownDependencies();
		}

		internal MetaObjectCollection(Configuration configuration)
		{
			configuration.BuildMappings();
			var mapping = configuration.BuildMapping();
			var mappings = configuration.CreateMappings(new GenericDialect());
			foreach (var table in mappings.IterateTables)
			{
				this.Add(new MetaTable(table, mapping));
				// Each table's foreign keys are added right after that table.
				AddRange(table.ForeignKeyIterator.Select(f => new MetaForeignKey(f)));
			}

			SetUpWellKnownDependencies();
		}

		/// <summary>
		/// Single throws if a referenced table is absent or its name matches more than one table.
		/// Every table named by a foreign key or trigger must therefore appear exactly once in the
		/// list.
		/// </summary>
		private void SetUpWellKnownDependencies()
		{
			foreach (var foreignKey in this.OfType<MetaForeignKey>())
			{
				foreignKey.Dependencies.Add(
					new MetaObjectDependency(this.OfType<MetaTable>().Single(t => t.Name == foreignKey.Table)));
				foreignKey.Dependencies.Add(
					new MetaObjectDependency(this.OfType<MetaTable>().Single(t => t.Name == foreignKey.ReferencedTable)));
			}

			foreach (var trigger in this.OfType<MetaTrigger>())
				trigger.Dependencies.Add(
					new MetaObjectDependency(this.OfType<MetaTable>().Single(t => t.Name == trigger.Table)));
		}

		public void ApplyTo(Database database)
		{
			// Run again so that objects added to the list after construction are linked as well.
			SetUpWellKnownDependencies();

			// Read fresh so that all three passes compare against the database's current state,
			// and so that removals only touch this working copy.
			var dbMetaObjects = new MetaObjectCollection(database);
			var dbGraph = new DependencyGraph<MetaObject>(dbMetaObjects, o => o.Dependencies.Select(d => d.Object));

			var graph = new DependencyGraph<MetaObject>(this, o => o.Dependencies.Select(d => d.Object));

			// First pass: an object whose identifier is absent from the model is removed with its
			// sorted dependants. Only IsManaged objects are actually dropped; the rest just leave
			// the working list. The inner Contains checks skip objects already removed as
			// dependants of an earlier one.
			foreach (var dbObject in dbGraph.GetSorted().Reverse())
				if (!Contains(dbObject.Identifier))
					if (dbMetaObjects.Contains(dbObject))
						foreach (var obj in dbGraph.GetSortedDependants(dbObject))
							if (dbMetaObjects.Contains(obj))
							{
								if (obj.IsManaged) obj.Delete(database);
								dbMetaObjects.Remove(obj);
							}

			foreach (var metaObject in graph.GetSorted().Reverse())
				if (dbMetaObjects.Contains(metaObject.Identifier))
				{
					var dbObject = dbMetaObjects[metaObject.Identifier];
					if (metaObject.UpdateRequired(database, dbObject))
					{
						// Dependants are removed from the working list before the Update, so the
						// creation pass rebuilds those the model still holds.
						foreach (var obj in dbGraph.GetSortedDependants(dbObject, false))
							if (dbMetaObjects.Contains(obj))
							{
								if (obj.IsManaged) obj.Delete(database);
								dbMetaObjects.Remove(obj);
							}

						metaObject.Update(database, dbObject);
					}
				}

			// Creates every model object missing from the working list, including ones dropped in
			// the earlier passes.
			foreach (var metaObject in graph.GetSorted().Reverse())
				if (!dbMetaObjects.Contains(metaObject.Identifier))
					metaObject.Create(database);
		}

		public bool Contains(string identifier)
		{
			// String Equals is ordinal and case-sensitive.
			return this.Any(o => o.Identifier.Equals(identifier));
		}

		public MetaObject this[string identifier]
		{
			get
			{
				// Single throws when no object, or more than one, has the identifier.
				return this.Single(o => o.Identifier.Equals(identifier));
			}
		}
	}

	/// <summary>
	/// The graphs read these links to order drops before dependants' owners and creates after them.
	/// </summary>
	public class MetaObjectDependency
	{
		public MetaObject Object { get; private set; }

		public MetaObjectDependency(MetaObject metaObject)
		{
			this.Object = metaObject;
		}
	}
}
