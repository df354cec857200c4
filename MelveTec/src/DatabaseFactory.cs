/*
 * Creates Database instances by choosing, from the injected providers, the one whose identifier
 * matches a type name. The match ignores case because both sides are lowercased.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelveTec
{
    class DatabaseFactory : IDatabaseFactory
    {
        readonly IEnumerable<IDatabaseProvider> _providers;

        public DatabaseFactory(IEnumerable<IDatabaseProvider> providers)
        {
            if (providers == null)
                throw new ArgumentNullException("providers");
            _providers = providers;
        }

        public Database Create(string type, string connectionString)
        {
            if (string.IsNullOrEmpty(type))
                throw new ArgumentNullException("type");

            type = type.ToLowerInvariant();

            // SingleOrDefault throws InvalidOperationException if two providers share an
            // identifier when case is ignored.
            var provider = _providers.SingleOrDefault(p => p.Identifier.ToLowerInvariant() == type);

            // The error message shows the type name after lowercasing.
            if (provider == null)
                throw new NotImplementedException(string.Format("'{0}' is an unknown database type. Make sure the the appropriate IDatabaseProvider is registered.", type));
            return provider.CreateDatabase(connectionString);
        }
    }
}
