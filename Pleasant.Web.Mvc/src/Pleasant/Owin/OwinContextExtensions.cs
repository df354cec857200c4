/*
 * Forwards getting and setting the dependency resolver on an OWIN context to the matching methods
 * of IOwinContextExtensions, adding no logic of its own; the class is marked obsolete.
 */
using Microsoft.Owin;
using System;
using Pleasant.DependencyInjection;
using System.Security;
using Pleasant.Extensions;

namespace Pleasant.Owin
{
	/// <summary>
	/// Contains extension methods to the <see cref="IOwinContext"/> class.
	/// </summary>
    [Obsolete("Use the extensions provided in the Pleasant.Owin package (Pleasant.Extensions namespace)")]
    public static class OwinContextExtensions
    {
        [SecuritySafeCritical]
        public static IResolver GetDependencyResolver(this IOwinContext context)
        {
            // Called as a plain static method so the call reaches the other extension class and
            // does not resolve back to this method.
            return IOwinContextExtensions.GetDependencyResolver(context);
        }

        [SecuritySafeCritical]
        public static void SetDependencyResolver(this IOwinContext context, IResolver resolver)
        {
            IOwinContextExtensions.SetDependencyResolver(context, resolver);
        }
    }
}
