using System;

namespace MelveTec
{
	/// <summary>
	/// A table's name with its schema; a null schema means the database's default schema.
	/// Compared by value, ordered by schema and then name.
	/// </summary>
	[Serializable]
	public class MetaTableName : IEquatable<MetaTableName>, IComparable<MetaTableName>
	{
		public MetaTableName(string schema, string name)
		{
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}
			Schema = schema;
			Name = name;
		}

		public MetaTableName(string name) : this(null, name)
		{
		}

		public string Schema { get; private set; }
		public string Name { get; private set; }

		/// <summary>
		/// The quoted, schema-qualified name, e.g. "dbo"."User"; schema objects are matched by it.
		/// </summary>
		public string Identifier
		{
			get { return Schema == null ? Quote(Name) : Quote(Schema) + "." + Quote(Name); }
		}

		private static string Quote(string identifier)
		{
			return "\"" + identifier.Replace("\"", "\"\"") + "\"";
		}

		public bool Equals(MetaTableName other)
		{
			return !ReferenceEquals(other, null) && other.Schema == Schema && other.Name == Name;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as MetaTableName);
		}

		public override int GetHashCode()
		{
			return (Schema ?? "").GetHashCode() ^ Name.GetHashCode();
		}

		public int CompareTo(MetaTableName other)
		{
			if (ReferenceEquals(other, null))
			{
				return 1;
			}
			int bySchema = string.CompareOrdinal(Schema, other.Schema);
			return bySchema != 0 ? bySchema : string.CompareOrdinal(Name, other.Name);
		}

		public static bool operator ==(MetaTableName a, MetaTableName b)
		{
			return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
		}

		public static bool operator !=(MetaTableName a, MetaTableName b)
		{
			return !(a == b);
		}

		public override string ToString()
		{
			return Schema == null ? Name : Schema + "." + Name;
		}
	}
}
