using System.Collections.Generic;
using Pleasant.DependencyInjection;

namespace Pleasant.Net.Mail.EmailNormalization {
    /// <summary>
    /// At most one may be registered; it maps alias domains onto one primary domain.
    /// </summary>
    [Injectable(InjectableCardinality.ZeroOrOne)]
    public interface IDomainAliasProvider {
        /// <summary>
        /// Gets the primary domain name for this alias group.
        /// </summary>
        string Primary { get; }

        /// <summary>
        /// Gets a set of aliases that are equivalent to the primary domain name.
        /// </summary>
        IEnumerable<string> Aliases { get; }
    }
}
