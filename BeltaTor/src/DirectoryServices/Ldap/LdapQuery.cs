using System;
using System.Collections.Generic;
using System.DirectoryServices.Protocols;
using System.Globalization;
using System.Linq;
using System.Text;
using Pleasant.Extensions;
using BeltaTor.Extensions;

namespace BeltaTor.DirectoryServices.Ldap
{
	/// <summary>
	/// Builds LDAP filter strings from an object class plus key/value filters; a key starting with
	/// "!" becomes a negated term.
	/// </summary>
	public class LdapQuery : DirectoryQuery
	{
		private string _queryString;

		/// <summary>
		///   Gets or sets the name of the object class to filter queries against.
		/// </summary>
		public string ObjectClass { get; set; }

		/// <summary>
		/// The attribute used to filter on object type.
		/// </summary>
		protected string ObjectClassType { get; private set; }

		/// <summary>
		///   Gets the ordered collection of directory search query filter strings.
		/// </summary>
		public IDictionary<string, string> Filters { get; private set; }

		public SearchScope SearchScope { get; set; }

		/// <summary>
		/// Plain LDAP filters on objectClass, and subclasses may pass a different attribute.
		/// </summary>
		public LdapQuery() : this("objectClass") { }

		protected LdapQuery(string objectClassType)
		{
			this.Filters = new Dictionary<string, string>();
			this.ObjectClassType = objectClassType;
			this.SearchScope = SearchScope.Subtree;
		}

		/// <summary>
		///   Initializes the query string for a search for users in a directory using the given ldap schema.
		/// </summary>
		/// <param name="schema"> The LDAP schema defining the attributes used in query. </param>
		public override void InitializeUserQuery(DirectorySchema schema)
		{
			if (schema == null) throw new ArgumentNullException(nameof(schema));
			var directorySchema = schema as LdapSchemaBase;
			if (directorySchema == null) throw new ArgumentException("Schema must derive from " + typeof(LdapSchemaBase).Name, nameof(schema));

			this.InitializeBaseDn(directorySchema, s => s.UserRDN);
			this.ObjectClass = directorySchema.UserObjectClass;
			// The schema filters replace any earlier filters rather than merging with them, so one
			// query object can be reused.
			Filters.Clear();
			this._queryString = null;
			Filters.AddRange(directorySchema.UserFilter);
		}

		/// <summary>
		///   Initializes the query string for a search for groups in a directory using the given ldap schema.
		/// </summary>
		/// <param name="schema"> The LDAP schema defining the attributes used in query. </param>
		public override void InitializeGroupQuery(DirectorySchema schema)
		{
			if (schema == null) throw new ArgumentNullException(nameof(schema));
			var directorySchema = schema as LdapSchemaBase;
			if (directorySchema == null) throw new ArgumentException("Schema must derive from " + typeof(LdapSchemaBase).Name, nameof(schema));

			this.InitializeBaseDn(directorySchema, s => s.GroupRDN);
			this.ObjectClass = directorySchema.GroupObjectClass;
			Filters.Clear();
			this._queryString = null;
			Filters.AddRange(directorySchema.GroupFilter);
		}
		
		public void InitializeGroupsThatContainObjectQuery(LdapSchemaBase directorySchema, string distinguishedName)
		{
			this.InitializeGroupQuery(directorySchema);
			// Escaped because a DN can contain parentheses or backslashes that would otherwise
			// break the filter.
			Filters.Add("member", EscapeFilterValue(distinguishedName));
		}
		
		public virtual void InitializeUniqueIdentifierQuery(LdapSchemaBase schema, string uniqueDirectoryId,
			Func<LdapSchemaBase, string> rdnSelector)
		{
			this.InitializeBaseDn(schema, rdnSelector);
			Filters.Clear();
			this._queryString = null;

			// allow for searching the msad guid attribute with or without the hexstring conversion
			Guid parsed;
			// For a GUID id the filter matches either the text form or the hex-string form, e.g.
			// "(|(id=text)(id=hex))".
			if (Guid.TryParse(uniqueDirectoryId, out parsed))
			{
				// Setting QueryString overrides Filters and ObjectClass until it is cleared,
				// because the getter returns it first.
				this.QueryString = string.Format(CultureInfo.InvariantCulture, "(|({0}={1})({0}={2}))"
					, schema.FieldMappings.UniqueDirectoryId, EscapeFilterValue(uniqueDirectoryId), parsed.ToHexString());
			}
			else
			{
				Filters.Add(schema.FieldMappings.UniqueDirectoryId, EscapeFilterValue(uniqueDirectoryId));
			}
		}

		/// <summary>
		/// Escapes the characters that have special meaning in a filter value, such as "a*b"
		/// becoming "a\2ab"; null passes through as null.
		/// </summary>
		private static string EscapeFilterValue(string value)
		{
			if (value == null) return null;

			var builder = new StringBuilder(value.Length);
			foreach (char c in value)
			{
				switch (c)
				{
					case '\\': builder.Append("\\5c"); break;
					case '*': builder.Append("\\2a"); break;
					case '(': builder.Append("\\28"); break;
					case ')': builder.Append("\\29"); break;
					case '\0': builder.Append("\\00"); break;
					default: builder.Append(c); break;
				}
			}
			return builder.ToString();
		}

		protected void InitializeBaseDn(LdapSchemaBase ldapSchema, Func<LdapSchemaBase, string> rdnSelector)
		{
			var relativeParts = new List<string>(2);
		    // The RDN goes before the BaseDN, e.g. "ou=Users" and "dc=x,dc=y" give
		    // "ou=Users,dc=x,dc=y".
		    string rdn = rdnSelector(ldapSchema);
            if (!string.IsNullOrWhiteSpace(rdn)) relativeParts.Add(rdn);
			if (!string.IsNullOrWhiteSpace(ldapSchema.BaseDN)) relativeParts.Add(ldapSchema.BaseDN);

			this.Base = string.Join(",", relativeParts);
			// Without a BaseDN, the base is treated as relative to the naming context.
			this.AbsoluteBase = !string.IsNullOrWhiteSpace(ldapSchema.BaseDN);
		}

		/// <summary>
		///   Gets or sets a raw ldap search query string.
		/// </summary>
		public override string QueryString
		{
			get
			{
				if (!string.IsNullOrEmpty(this._queryString)) return this._queryString;

				List<string> filters = this.Filters
					.Select(x => x.Key.StartsWith("!") ? string.Format(CultureInfo.InvariantCulture, "(!({0}={1}))", x.Key.Substring(1), x.Value)
						: string.Format(CultureInfo.InvariantCulture, "({0}={1})", x.Key, x.Value))
                    .ToList();

				if (!string.IsNullOrWhiteSpace(this.ObjectClass))
				{
					// The object class term is always first in the combined filter.
					filters.Insert(0, string.Format(CultureInfo.InvariantCulture, "({0}={1})", this.ObjectClassType, this.ObjectClass));
				}

				// With no filters and no object class this matches every object, e.g.
				// "(objectClass=*)".
				if (filters.Count == 0) return "(" + this.ObjectClassType + "=*)";
				// A single term is returned as-is, without an "&" wrapper.
				if (filters.Count == 1) return filters[0];
				return string.Format(CultureInfo.InvariantCulture, "(&{0})", string.Join("", filters));
			}
			set { this._queryString = value; }
		}

		public override void AddFilter(string field, string value)
		{
			if (string.IsNullOrEmpty(field)) throw new ArgumentNullException(nameof(field));

			// Dictionary.Add throws if the same field is added twice.
			this.Filters.Add(field, EscapeFilterValue(value));
		}

		public override void ClearFilters()
		{
			this.Filters.Clear();
		}
	}
}
