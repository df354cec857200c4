/*
 * Wraps a predicate expression and compiles it once, so IsAccepted can run it for each item while
 * the original expression tree stays available through Expression.
 */
using System;
using System.Linq.Expressions;
namespace Pleasant.Wpf.Collections
{
    public class LambdaFilterDescription<T>
    {
        private Func<T, bool> _Func;
        public Expression<Func<T, bool>> Expression { get; private set; }

        public LambdaFilterDescription(Expression<Func<T, bool>> acceptFunction)
        {
            _Func = acceptFunction.Compile();
            Expression = acceptFunction;
        }

        public bool IsAccepted(T item)
        {
            return _Func(item);
        }
    }
}
