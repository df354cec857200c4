// Stand-in for the Owin package (not served here): the application builder that a start-up class fills.
using System.Collections.Generic;

namespace Owin
{
    public interface IAppBuilder
    {
        /// <summary>Shared settings of the application, e.g. "security.DataProtectionProvider" set by the host.</summary>
        IDictionary<string, object> Properties { get; }

        /// <summary>Adds a middleware type; it is created with the next middleware, then <paramref name="args"/>.</summary>
        IAppBuilder Use(object middleware, params object[] args);
    }
}
