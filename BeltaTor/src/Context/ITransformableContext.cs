/*
 * Turns a TIn value into a disposable TContext; the output is covariant and the input
 * contravariant.
 */
using Pleasant.DependencyInjection;
using System;

namespace BeltaTor.Context
{
    [Injectable(InjectableCardinality.ZeroOrMore)]
    public interface ITransformableContext<out TContext, in TIn> where TContext : class, IDisposable
    {
        TContext Transform(TIn newContext);
    }
}
