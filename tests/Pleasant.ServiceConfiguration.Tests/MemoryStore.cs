using System.Collections.Generic;
using Pleasant.Configuration;

namespace Pleasant.ServiceConfiguration.Tests
{
    /// <summary>The store's values in memory, where the program keeps them in the registry.</summary>
    public class MemoryStore : GlobalKeyValueStoreBase
    {
        public readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        public override bool TryGetValue(string key, out string value) => Values.TryGetValue(key, out value);

        protected override void Set(string key, string value) => Values[key] = value;

        public override bool Remove(string key) => Values.Remove(key);

        public override ICollection<string> Keys => Values.Keys;
    }
}
