/*
 * Presents the foreign keys inside a shared MetaObjectCollection as their own view and stores
 * nothing itself. Adds and removes go straight to that collection, while enumeration and the table
 * indexer filter it by type on each use, so they reflect later changes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MelveTec
{
    public class MetaForeignKeyCollection : IEnumerable<MetaForeignKey>
    {
        public MetaObjectCollection Objects { get; private set; }

        public MetaForeignKeyCollection(MetaObjectCollection objects)
        {
            Objects = objects;
        }

        IEnumerable<MetaForeignKey> ForeignKeys { get { return Objects.OfType<MetaForeignKey>(); } }

        public void Add(MetaForeignKey foreignKey)
        {
            this.Objects.Add(foreignKey);
        }

        public bool Remove(MetaForeignKey foreignKey)
        {
            return this.Objects.Remove(foreignKey);
        }

        public IEnumerable<MetaForeignKey> this[MetaTableName tableName]
        {
            // Lazy query: it is re-run on each enumeration, and a table with no keys gives an
            // empty sequence.
            get { return ForeignKeys.Where(fk => fk.Table == tableName); }
        }

        public IEnumerator<MetaForeignKey> GetEnumerator()
        {
            return ForeignKeys.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
