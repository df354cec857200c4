// Stand-in for System.DirectoryServices.Protocols (Mono's throws NotImplementedException from LdapConnection.Bind): the
// search and modify requests, their answers, entries and attributes, controls and the BER encoding 030 calls.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Ldap = Novell.Directory.Ldap;

namespace System.DirectoryServices.Protocols
{
    public enum SearchScope
    {
        Base = 0,
        Subtree = 2,
    }

    /// <summary>LDAP result codes (RFC 4511); a server's other codes are kept as their numbers.</summary>
    public enum ResultCode
    {
        Success = 0,
        UnwillingToPerform = 53,
    }

    public enum DirectoryAttributeOperation
    {
        Add = 0,
        Delete = 1,
        Replace = 2,
    }

    public abstract class DirectoryRequest
    {
        public DirectoryControlCollection Controls { get; } = new DirectoryControlCollection();

        internal abstract DirectoryResponse NewResponse();

        internal abstract void Send(Ldap.LdapConnection ldap, DirectoryResponse response);

        internal Ldap.LdapSearchConstraints Constraints(Ldap.LdapConnection ldap)
        {
            // No client-side size limit, all results before returning, referrals given back rather than followed.
            var constraints = new Ldap.LdapSearchConstraints(ldap.SearchConstraints) { MaxResults = 0, BatchSize = 0, ReferralFollowing = false };
            if (Controls.Count > 0)
                constraints.setControls(Controls.Select(c => new Ldap.LdapControl(c.Type, c.IsCritical, Octets.Signed(c.GetValue()))).ToArray());
            return constraints;
        }
    }

    public class DirectoryResponse
    {
        public ResultCode ResultCode { get; internal set; }

        public string ErrorMessage { get; internal set; }
    }

    public class SearchRequest : DirectoryRequest
    {
        public SearchRequest(string distinguishedName, string ldapFilter, SearchScope searchScope, params string[] attributeList)
        {
            DistinguishedName = distinguishedName;
            Filter = ldapFilter;
            Scope = searchScope;
            Attributes = attributeList ?? new string[0];
        }

        public string DistinguishedName { get; set; }

        public object Filter { get; set; }

        public SearchScope Scope { get; set; }

        public string[] Attributes { get; }

        internal override DirectoryResponse NewResponse() => new SearchResponse();

        /// <summary>The entries the server returns; a continuation reference to another server is left out.</summary>
        internal override void Send(Ldap.LdapConnection ldap, DirectoryResponse response)
        {
            var filter = (string)Filter;
            // A filter without its outer parentheses ("objectClass=*") is taken as the one term it is.
            if (!filter.StartsWith("(")) filter = "(" + filter + ")";
            var results = ldap.Search(DistinguishedName ?? "", (int)Scope, filter, Attributes.Length == 0 ? null : Attributes, false, Constraints(ldap));
            var entries = ((SearchResponse)response).Entries;
            while (results.hasMore())
            {
                try
                {
                    entries.Add(new SearchResultEntry(results.next()));
                }
                catch (Ldap.LdapReferralException)
                {
                }
            }
        }
    }

    public class SearchResponse : DirectoryResponse
    {
        public SearchResultEntryCollection Entries { get; } = new SearchResultEntryCollection();
    }

    public class SearchResultEntryCollection : ReadOnlyCollectionBase
    {
        public SearchResultEntry this[int index] => (SearchResultEntry)InnerList[index];

        internal void Add(SearchResultEntry entry) => InnerList.Add(entry);
    }

    public class SearchResultEntry
    {
        internal SearchResultEntry(Ldap.LdapEntry entry)
        {
            DistinguishedName = entry.DN;
            foreach (Ldap.LdapAttribute attribute in entry.getAttributeSet())
            {
                var values = new DirectoryAttribute { Name = attribute.Name };
                foreach (var value in attribute.ByteValueArray) values.Add(Octets.Unsigned(value));
                Attributes.Add(values);
            }
        }

        public string DistinguishedName { get; }

        public SearchResultAttributeCollection Attributes { get; } = new SearchResultAttributeCollection();
    }

    /// <summary>An entry's attributes by name, as LDAP names them: without regard to case.</summary>
    public class SearchResultAttributeCollection : IEnumerable
    {
        private readonly Dictionary<string, DirectoryAttribute> _attributes = new Dictionary<string, DirectoryAttribute>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The attribute, or null when the entry has none of that name.</summary>
        public DirectoryAttribute this[string attributeName] => _attributes.TryGetValue(attributeName, out var attribute) ? attribute : null;

        public bool Contains(string attributeName) => _attributes.ContainsKey(attributeName);

        internal void Add(DirectoryAttribute attribute) => _attributes[attribute.Name] = attribute;

        /// <summary>
        /// Enumerating gives the DirectoryAttribute values themselves; the library's collection, a
        /// DictionaryBase, gives DictionaryEntry pairs.
        /// </summary>
        public IEnumerator GetEnumerator() => _attributes.Values.GetEnumerator();
    }

    /// <summary>
    /// An attribute's values as the server sends them (octets): a value that is UTF-8 text reads as a string, any other
    /// as its bytes.
    /// </summary>
    public class DirectoryAttribute : IEnumerable
    {
        private static readonly Encoding Utf8 = new UTF8Encoding(false, true);
        private readonly List<byte[]> _values = new List<byte[]>();

        public string Name { get; set; }

        public int Count => _values.Count;

        public object this[int index] => Text(_values[index]) ?? (object)_values[index];

        public int Add(string value) => Add(Encoding.UTF8.GetBytes(value));

        public int Add(byte[] value)
        {
            _values.Add(value);
            return _values.Count - 1;
        }

        /// <summary>The values as strings (UTF-8) when asked for strings, else as byte arrays.</summary>
        public object[] GetValues(Type valuesType)
        {
            // Any type but string gives byte arrays here; the library throws ArgumentException for
            // types other than string and byte[].
            return valuesType == typeof(string) ? _values.Select(v => (object)Encoding.UTF8.GetString(v)).ToArray() : _values.Cast<object>().ToArray();
        }

        public IEnumerator GetEnumerator() => _values.Select((v, i) => this[i]).GetEnumerator();

        internal Ldap.LdapAttribute ToLdap()
        {
            var attribute = new Ldap.LdapAttribute(Name);
            foreach (var value in _values) attribute.addValue(Octets.Signed(value));
            return attribute;
        }

        private static string Text(byte[] value)
        {
            try
            {
                return Utf8.GetString(value);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }
    }

    public class DirectoryAttributeModification : DirectoryAttribute
    {
        public DirectoryAttributeOperation Operation { get; set; } = DirectoryAttributeOperation.Replace;
    }

    public class ModifyRequest : DirectoryRequest
    {
        public ModifyRequest(string distinguishedName, params DirectoryAttributeModification[] modifications)
        {
            DistinguishedName = distinguishedName;
            Modifications = modifications;
        }

        public string DistinguishedName { get; set; }

        public DirectoryAttributeModification[] Modifications { get; }

        internal override DirectoryResponse NewResponse() => new ModifyResponse();

        /// <summary>All modifications in one request, in their order: the server applies all or none.</summary>
        internal override void Send(Ldap.LdapConnection ldap, DirectoryResponse response)
        {
            ldap.Modify(DistinguishedName, Modifications.Select(m => new Ldap.LdapModification((int)m.Operation, m.ToLdap())).ToArray(), Constraints(ldap));
        }
    }

    public class ModifyResponse : DirectoryResponse
    {
    }

    public class DirectoryControl
    {
        private readonly byte[] _value;

        /// <summary>
        /// serverSide is ignored; the library keeps it as ServerSide.
        /// </summary>
        public DirectoryControl(string type, byte[] value, bool isCritical, bool serverSide)
        {
            Type = type;
            _value = value ?? new byte[0];
            IsCritical = isCritical;
        }

        public string Type { get; }

        public bool IsCritical { get; set; }

        public byte[] GetValue() => (byte[])_value.Clone();
    }

    public class DirectoryControlCollection : List<DirectoryControl>
    {
    }

    /// <summary>Novell's client holds octets as sbyte arrays.</summary>
    internal static class Octets
    {
        public static sbyte[] Signed(byte[] value)
        {
            var octets = new sbyte[value.Length];
            Buffer.BlockCopy(value, 0, octets, 0, value.Length);
            return octets;
        }

        public static byte[] Unsigned(sbyte[] value)
        {
            var octets = new byte[value.Length];
            Buffer.BlockCopy(value, 0, octets, 0, value.Length);
            return octets;
        }
    }

    /// <summary>BER encoding (X.690) of a format's values: '{' and '}' open and close a sequence, 'i' is an integer.</summary>
    public static class BerConverter
    {
        /// <summary>
        /// Only '{', '}' and 'i' are known here; the library's encoder takes many more format
        /// characters, such as 's', 'b' and 'o'.
        /// </summary>
        public static byte[] Encode(string format, params object[] value)
        {
            var open = new Stack<MemoryStream>();
            var current = new MemoryStream();
            var next = 0;
            foreach (var c in format)
            {
                switch (c)
                {
                    case '{':
                        open.Push(current);
                        current = new MemoryStream();
                        break;
                    case '}':
                        var content = current.ToArray();
                        current = open.Pop();
                        Write(current, 0x30, content);
                        break;
                    case 'i':
                        var number = Convert.ToInt32(value[next++]);
                        var bytes = BitConverter.GetBytes(number).Reverse().ToList();
                        // The fewest octets in two's complement: drop a leading byte that only repeats the sign.
                        while (bytes.Count > 1 && (bytes[0] == 0 && bytes[1] < 0x80 || bytes[0] == 0xFF && bytes[1] >= 0x80)) bytes.RemoveAt(0);
                        Write(current, 0x02, bytes.ToArray());
                        break;
                    default:
                        throw new ArgumentException("Format character not supported: " + c, nameof(format));
                }
            }
            return current.ToArray();
        }

        private static void Write(Stream stream, byte tag, byte[] content)
        {
            stream.WriteByte(tag);
            if (content.Length < 0x80)
            {
                stream.WriteByte((byte)content.Length);
            }
            else
            {
                var length = BitConverter.GetBytes(content.Length).Reverse().SkipWhile(b => b == 0).ToArray();
                stream.WriteByte((byte)(0x80 | length.Length));
                stream.Write(length, 0, length.Length);
            }
            stream.Write(content, 0, content.Length);
        }
    }
}
