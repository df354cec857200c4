/*
 * Guards for identity operation contexts. ThrowIfNull rejects a null context, or one with no
 * acting user or config, throwing ArgumentNullException. Convert runs that check and then casts
 * the context to the requested type. It throws InvalidOperationException when the context is of
 * another type.
 */
using BeltaTor.Context;
using System;

namespace Pleasant.Extensions
{
    public static class IIdentityOperationContextExtensions
    {
        public static void ThrowIfNull(this IIdentityOperationContext context)
        {
            if (context == null)
                throw new ArgumentNullException("context");
            if (context.ActingUser == null)
                throw new ArgumentNullException("ActingUser");
            if (context.Config == null)
                throw new ArgumentNullException("Config");
        }

        public static TContext Convert<TContext>(this IIdentityOperationContext context)
            where TContext : class, IIdentityOperationContext
        {
            context.ThrowIfNull();
            var result = context as TContext;
            if (result == null)
                throw new InvalidOperationException(string.Format("Expected a context of {0}", typeof (TContext).Name));

            return result;
        }
    }
}
