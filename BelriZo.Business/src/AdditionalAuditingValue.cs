/*
 * Immutable key/value pair of extra audit data; the key must contain non-whitespace text, while
 * the value may be anything, including null.
 */
using System;

namespace BelriZo.Business
{
    public class AdditionalAuditingValue
    {
        public string Key { get; }
        public string Value { get; }

        public AdditionalAuditingValue(string key, string value)
        {
            if(string.IsNullOrWhiteSpace(key))
            {
                throw new ArgumentException(nameof(key));
            }

            this.Key = key;
            this.Value = value;
        }
    }
}
