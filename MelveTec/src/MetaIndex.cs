using System;
using System.Collections.Generic;
using System.Linq;
using Pleasant.Extensions;

namespace MelveTec
{
  public class MetaIndex
  {
    protected List<string> _Columns;
    public string IndexName { get; set; }

    /// <summary>
    /// The column names indexed by this index.
    /// </summary>
    public string[] Columns
    {
      get
      {
        // Returns a copy, so callers cannot change the columns through this array.
        return _Columns.ToArray();
      }
    }

    /// <summary>
    /// Instantiate a new MetaIndex with the specified columns as indexed by this index.
    /// </summary>
    /// <param name="columns">Columns indexed by this index.</param>
    public MetaIndex(IEnumerable<string> columns)
    {
      if (columns == null) { throw new ArgumentNullException("columns"); }
      // Any() enumerates once and ToList enumerates again, so a lazy sequence is read twice.
      if (!columns.Any()) { throw new ArgumentException("Cannot create an index with zero columns."); }

      _Columns = columns.ToList();
    }

    /// <summary>
    /// Instantiate a new MetaIndex with the specified columns as indexed by this index.
    /// </summary>
    /// <param name="columns">Columns indexed by this index.</param>
    public MetaIndex(params string[] columns)
      : this(columns as IEnumerable<string>)
    {
    }

    public override string ToString()
    {
      return String.Concat("Index: ", Columns.StringJoin(", "), Environment.NewLine);
    }

    public override bool Equals(object obj)
    {
      if (obj == null) { return false; }
      if (GetType() != obj.GetType()) { return false; }

      var other = (MetaIndex)obj;
      // Column order matters: (A, B) and (B, A) are different indexes. The index name is ignored.
      if (Columns.Length != other.Columns.Length) { return false; }
      for (int i = 0; i < Columns.Length; i++)
      {
        if (Columns[i] != other.Columns[i]) { return false; }
      }
      return true;
    }

    public override int GetHashCode()
    {
      int ret = 0;
      for (int i = 0; i < Columns.Length; i++)
      {
        // Mixing in the position keeps reordered columns apart, e.g. "A0" ^ "B1" differs from "B0"
        // ^ "A1".
        ret ^= (Columns[i] + i).GetHashCode();
      }
      return ret;
    }
  }
}
