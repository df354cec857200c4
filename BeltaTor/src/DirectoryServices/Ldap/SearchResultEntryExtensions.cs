/*
 * Converts raw LDAP search results into DirectoryUser and DirectoryGroup objects using a schema's
 * field mappings. Each entry with a non-blank distinguished name is converted on its own task, and
 * the caller blocks until all tasks finish, so the public methods are synchronous. Attribute reads
 * take only the first value of an attribute, and binary values become hex strings. The unique id
 * becomes a GUID string when it is exactly 16 bytes long.
 */
namespace BeltaTor.DirectoryServices.Ldap
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.DirectoryServices.Protocols;

    using Pleasant.Logging;

    using BeltaTor.Extensions;
    internal static class SearchResultEntryExtensions
    {
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Unmapped fields come back null and mapped-but-absent ones as empty strings, as decided
        /// by FirstAttributeValueFromEntry. Additional fields keep the mapping's keys and hold the
        /// values of the mapped attributes.
        /// </summary>
        private static DirectoryUser ToDirectoryUser(this SearchResultEntry entry, DirectorySchema schema)
        {
            return new DirectoryUser(
                uniqueDirectoryId: GetUniqueDirectoryId(entry, schema),
                userName: entry.FirstAttributeValueFromEntry(schema.FieldMappings.UserName),
                displayName: entry.FirstAttributeValueFromEntry(schema.FieldMappings.DisplayName),
                email: entry.FirstAttributeValueFromEntry(schema.FieldMappings.Email),
                phone: entry.FirstAttributeValueFromEntry(schema.FieldMappings.Phone),
                additionalFields: schema.FieldMappings.AdditionalUserFields.ToDictionary(k => k.Key, v => entry.FirstAttributeValueFromEntry(v.Value)),
                distinguishedName: entry.DistinguishedName);
        }

        private static Task<DirectoryUser> ToDirectoryUserAsync(this SearchResultEntry entry, DirectorySchema schema)
        {
            // Runs the conversion as a separate task so that ToDirectoryUsers can process entries
            // concurrently.
            return Task.Factory.StartNew(() => ToDirectoryUser(entry, schema));
        }

        /// <summary>
        /// A null collection returns an empty sequence instead of throwing.
        /// </summary>
        public static IEnumerable<DirectoryUser> ToDirectoryUsers(this SearchResultEntryCollection result, DirectorySchema schema)
        {
            if (result == null)
            {
                return Enumerable.Empty<DirectoryUser>();
            }

            var watch = new Stopwatch();
            watch.Start();

            // WhenAll will protect against ordering
            var users = Task.WhenAll(result
                .Cast<SearchResultEntry>()
                .Where(entry => !string.IsNullOrWhiteSpace(entry.DistinguishedName))
                .Select(entry => entry.ToDirectoryUserAsync(schema))).Result;

            // Every task has finished by this point. The .Result above blocks the calling thread
            // and rethrows any failed conversion wrapped in an AggregateException.
            watch.Stop();
            // The logged count is result.Count, which includes entries skipped for a blank
            // distinguished name. For example, 10 entries with 2 blank names log 10 but return 8
            // users.
            Log.TraceFormat("{0} Directory Search results transformed to DirectoryUser entries in {1}ms", result.Count, watch.ElapsedMilliseconds);

            return users;
        }

        private static DirectoryGroup ToDirectoryGroup(this SearchResultEntry entry, DirectorySchema schema)
        {
            return new DirectoryGroup(
                uniqueDirectoryId: GetUniqueDirectoryId(entry, schema),
                name: entry.FirstAttributeValueFromEntry(schema.FieldMappings.GroupName),
                distinguishedName: entry.DistinguishedName);
        }

        private static Task<DirectoryGroup> ToDirectoryGroupAsync(this SearchResultEntry entry, DirectorySchema schema)
        {
            return Task.Factory.StartNew(() => ToDirectoryGroup(entry, schema));
        }

        /// <summary>
        /// Same pipeline as ToDirectoryUsers, producing groups that hold only the id, the name and
        /// the distinguished name.
        /// </summary>
        public static IEnumerable<DirectoryGroup> ToDirectoryGroups(this SearchResultEntryCollection result, DirectorySchema schema)
        {
            if (result == null)
            {
                return Enumerable.Empty<DirectoryGroup>();
            }

            var watch = new Stopwatch();
            watch.Start();

            // WhenAll will protect against ordering
            var groups = Task.WhenAll(result
                .Cast<SearchResultEntry>()
                .Where(entry => !string.IsNullOrWhiteSpace(entry.DistinguishedName))
                .Select(entry => entry.ToDirectoryGroupAsync(schema))).Result;

            watch.Stop();
            Log.TraceFormat("{0} Directory Search results transformed to DirectoryGroup entries in {1}ms", result.Count, watch.ElapsedMilliseconds);

            return groups;
        }

        /// <summary>
        /// Null means the field has no mapping. An empty string means the mapping exists but the
        /// entry has no value for it; a whitespace-only attribute name also ends here, because
        /// FirstAttributeObjectFromEntry rejects it.
        /// </summary>
        private static string FirstAttributeValueFromEntry(this SearchResultEntry entry, string attributeName)
        {
            if (string.IsNullOrEmpty(attributeName))
            {
                return null;
            }

            object attributeObj = entry.FirstAttributeObjectFromEntry(attributeName);
            if (attributeObj == null)
            {
                return string.Empty;
            }

            return AttributeValueToString(attributeObj);
        }

        /// <summary>
        /// Returns only the first value, so further values of a multi-valued attribute are ignored.
        /// Null is returned for a blank name, an attribute missing from the entry, or an attribute
        /// with no values.
        /// </summary>
        private static object FirstAttributeObjectFromEntry(this SearchResultEntry entry, string attributeName)
        {
            if (!string.IsNullOrWhiteSpace(attributeName)
                && entry.Attributes.Contains(attributeName))
            {
                var values = entry.Attributes[attributeName];
                if (values.Count > 0)
                {
                    return values[0];
                }
            }

            return null;
        }

        private static string AttributeValueToString(object attributeValue)
        {
            // Binary values become hex text via ToHexString; all other values go through ToString
            // and are trimmed of surrounding whitespace.
            var bytes = attributeValue as byte[];
            if (bytes != null)
            {
                return bytes.ToHexString();
            }

            return attributeValue.ToString().Trim();
        }

        /// <summary>
        /// Unlike the other fields, a missing id yields null rather than an empty string.
        /// </summary>
        private static string GetUniqueDirectoryId(this SearchResultEntry entry, DirectorySchema schema)
        {
            var resultObj = entry.FirstAttributeObjectFromEntry(schema.FieldMappings.UniqueDirectoryId);
            if (resultObj == null)
            {
                return null;
            }

            var bytes = resultObj as byte[];
            if (bytes == null)
            {
                return resultObj.ToString().Trim();
            }

            // as this exactly source we will treat if it has 
            // exactly 16 bytes, for all other cases return as its byte[] string value
            if (bytes.Length != 16)
            {
                return bytes.ToHexString();
            }

            // Guid's byte-array constructor reads the first three groups in little-endian order,
            // so this text differs from the hex of the same 16 bytes. ToString gives the
            // 36-character hyphenated form.
            return new Guid(bytes).ToString();
        }
    }
}
