using System;
using Pleasant.DependencyInjection;

namespace BeltaTor.Mvc
{
    /// <summary>
    /// A class to enable getting the site name to display in UI and emails.
    /// </summary>
    [Injectable(InjectableCardinality.Single)]
    public interface ISiteNameProvider
    {
        /// <summary>
        /// Gets the name of the site.
        /// </summary>
        /// <value>A <see cref="string"/> representing the name of the site.</value>
        string SiteName { get; }
    }
}
