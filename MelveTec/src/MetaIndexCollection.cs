using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate.Mapping;

namespace MelveTec
{
  public class MetaIndexCollection : List<MetaIndex>
  {
    /// <summary>
    /// Initialize a new MetaIndex collection corresponding to no indexes.
    /// </summary>
    public MetaIndexCollection()
      : base()
    {
    }

    /// <summary>
    /// Initialize a new MetaIndex collection corresponding to indexes on the specified table in the specified database.
    /// </summary>
    /// <param name="database">The database containing the indexes represented by this collection.</param>
    /// <param name="tableName">The name of the table this collection indexes.</param>
    public MetaIndexCollection(Database database, MetaTableName tableName)
      : this()
    {
      // Adds whatever the database reports for the table; with no indexes the collection stays
      // empty.
      this.AddRange(database.GetIndexes(tableName));
    }

    /// <summary>
    /// Initialize a new MetaIndex collection from a collection of NHibernate Index mapping objects.
    /// </summary>
    /// <param name="indexes">A collection of NHibernate Index mapping objects.</param>
    public MetaIndexCollection(IEnumerable<Index> indexes)
      : this()
    {
      foreach (var index in indexes)
      {
        // Column names are kept in NHibernate's iterator order, which Equals relies on when
        // comparing against indexes read from a database.
        Add(new MetaIndex(index.ColumnIterator.Select(c => c.Name)));
      }
    }

    public override string ToString()
    {
      // An empty collection gives an empty string; each index adds its own line ending.
      string ret = "";
      foreach (var mi in this)
      {
        ret += mi.ToString();
      }
      return ret;
    }
  }
}
