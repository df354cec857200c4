using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading;
using Obtics;
using Obtics.Values;

namespace Pleasant.Watchers
{
    /// <summary>
    /// Gives a PropertyChangedEventHandler that runs an action, whatever the sender and arguments.
    /// </summary>
    public class PropertyChangedNotifier
    {
        public PropertyChangedNotifier(Action notify)
        {
            // Keep PropertyChangedHandler for unsubscribing, since -= needs this same delegate
            // instance.
            PropertyChangedHandler = (sender, e) => notify();
        }

        public PropertyChangedEventHandler PropertyChangedHandler { get; private set; }
    }

    /// <summary>
    /// Makes the value providers of computed properties. The expression of a property is compiled
    /// once per owner type, with the owner as its argument, unless it reads other captured values.
    /// </summary>
    public static class WatcherCache
    {
        /// <summary>
        /// One compiled factory per owner type and property name. The first expression compiled for
        /// a key serves every later owner of that type, whatever expression it passes.
        /// </summary>
        private static readonly ConcurrentDictionary<Tuple<Type, string>, Delegate> Compiled = new ConcurrentDictionary<Tuple<Type, string>, Delegate>();

        public static IValueProvider<T> GetValueProvider<T>(object owner, string propertyName, Expression<Func<T>> expression)
        {
            var key = Tuple.Create(owner.GetType(), propertyName);
            if (Compiled.TryGetValue(key, out var compiled))
                return ((Func<object, IValueProvider<T>>)compiled)(owner);

            var parameter = Expression.Parameter(typeof(object), "owner");
            var replacer = new OwnerReplacer(owner, parameter);
            var body = replacer.Visit(expression.Body);
            // Captured locals hold this call's values and cannot be reused for another owner, so
            // such an expression is rewritten and compiled on every call.
            if (replacer.HasOtherCaptures)
                return ExpressionObserver.Rewrite(expression).Compile()();

            var factory = ExpressionObserver.Compile(Expression.Lambda<Func<object, T>>(body, parameter));
            // Two threads may both compile; the last write wins, and both calls still return their
            // own result.
            Compiled[key] = factory;
            return factory(owner);
        }

        private class OwnerReplacer : ExpressionVisitor
        {
            private readonly object _owner;
            private readonly ParameterExpression _parameter;

            public OwnerReplacer(object owner, ParameterExpression parameter)
            {
                _owner = owner;
                _parameter = parameter;
            }

            public bool HasOtherCaptures { get; private set; }

            protected override Expression VisitConstant(ConstantExpression node)
            {
                // The owner, as this appears in a lambda written in an instance member, becomes
                // the parameter, converted back to its static type.
                if (node.Value != null && ReferenceEquals(node.Value, _owner))
                    return Expression.Convert(_parameter, node.Type);
                // A compiler-generated object marks captured locals. Other constants, such as
                // literals, stay in the tree and are cached with it.
                if (node.Value != null && node.Value.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false))
                    HasOtherCaptures = true;
                return node;
            }
        }
    }

    /// <summary>
    /// The current time, notifying every period milliseconds while the enabled value is true and
    /// someone listens.
    /// </summary>
    public class WatcherDateTimeOffset : NotifyingValue, IValueProvider<DateTimeOffset>
    {
        private readonly IValueProvider<bool> _enabled;
        private readonly long _period;
        private Timer _timer;

        public WatcherDateTimeOffset(IValueProvider<bool> enabled, long period)
        {
            _enabled = enabled;
            _period = period;
        }

        /// <summary>
        /// Read anew on each access, so it moves on between notifications too.
        /// </summary>
        public DateTimeOffset Value => DateTimeOffset.Now;

        object IValueProvider.Value => Value;

        protected override void Attach()
        {
            // The first tick comes after one period, then one every period ms on a thread-pool
            // thread, where _enabled is read and the change raised. For example, 1000 notifies
            // about once a second, while 0 ticks once, at once.
            _timer = new Timer(_ => { if (_enabled.Value) OnValueChanged(); }, null, _period, _period);
        }

        protected override void Detach()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }
}
