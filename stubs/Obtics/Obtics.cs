// Stand-in for the Obtics library, which no registry serves: only the members that Pleasant and
// MelveTec call. A value provider evaluates its expression, records each property read on an
// INotifyPropertyChanged object and each INotifyCollectionChanged collection it meets, and, while
// someone listens to it, raises PropertyChanged("Value") when one of them changes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Obtics.Values;

namespace Obtics
{
    /// <summary>Thrown when a value is asked for while it is being computed (a cycle).</summary>
    public class DeadlockException : Exception
    {
        public DeadlockException(string message) : base(message) { }
    }

    /// <summary>Rewrites expressions so that evaluating them records what they read.</summary>
    internal static class Tracker
    {
        [ThreadStatic] private static List<KeyValuePair<object, string>> _reads;

        private static readonly MethodInfo ReadMethod = typeof(Tracker).GetMethod(nameof(Read), BindingFlags.Static | BindingFlags.NonPublic);
        private static readonly MethodInfo CollectionMethod = typeof(Tracker).GetMethod(nameof(Collection), BindingFlags.Static | BindingFlags.NonPublic);

        private static T Read<T>(T source, string member)
        {
            if (_reads != null && source is INotifyPropertyChanged) _reads.Add(new KeyValuePair<object, string>(source, member));
            return source;
        }

        private static T Collection<T>(T value)
        {
            if (_reads != null && value is INotifyCollectionChanged) _reads.Add(new KeyValuePair<object, string>(value, null));
            return value;
        }

        /// <summary>Runs evaluate and gives the reads it made, a collection read having no member name.</summary>
        internal static List<KeyValuePair<object, string>> Record(Action evaluate)
        {
            var outer = _reads;
            _reads = new List<KeyValuePair<object, string>>();
            try { evaluate(); return _reads; }
            finally { _reads = outer; }
        }

        internal static Expression Rewrite(Expression expression) => WrapCollection(new Rewriter().Visit(expression));

        private static Expression WrapCollection(Expression e) =>
            e.Type != typeof(string) && typeof(IEnumerable).IsAssignableFrom(e.Type) ? Expression.Call(CollectionMethod.MakeGenericMethod(e.Type), e) : e;

        private class Rewriter : ExpressionVisitor
        {
            protected override Expression VisitMember(MemberExpression node)
            {
                if (node.Expression == null || node.Expression.Type.IsValueType) return base.VisitMember(node);
                var source = Visit(node.Expression);
                var read = Expression.Call(ReadMethod.MakeGenericMethod(source.Type), source, Expression.Constant(node.Member.Name));
                return WrapCollection(node.Update(read));
            }

            // A quoted lambda is handed to a query provider, which must get it unchanged.
            protected override Expression VisitUnary(UnaryExpression node) => node.NodeType == ExpressionType.Quote ? node : base.VisitUnary(node);
        }
    }

    /// <summary>Raises PropertyChanged("Value"); subscribes to its sources only while it has listeners.</summary>
    public abstract class NotifyingValue : INotifyPropertyChanged
    {
        private PropertyChangedEventHandler _handlers;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { var first = _handlers == null; _handlers += value; if (first) Attach(); }
            remove { _handlers -= value; if (_handlers == null) Detach(); }
        }

        protected bool IsListenedTo => _handlers != null;

        protected abstract void Attach();

        protected abstract void Detach();

        protected void OnValueChanged() => _handlers?.Invoke(this, new PropertyChangedEventArgs("Value"));
    }

    internal sealed class ExpressionValueProvider<T> : NotifyingValue, IValueProvider<T>
    {
        [ThreadStatic] private static HashSet<object> _evaluating;
        private readonly Func<T> _evaluate;
        private List<KeyValuePair<object, string>> _sources = new List<KeyValuePair<object, string>>();
        private bool _dirty = true;
        private T _value;

        public ExpressionValueProvider(Func<T> evaluate) { _evaluate = evaluate; }

        public T Value
        {
            get
            {
                if (_dirty || !IsListenedTo) Evaluate();
                return _value;
            }
        }

        object IValueProvider.Value => Value;

        private void Evaluate()
        {
            var evaluating = _evaluating ?? (_evaluating = new HashSet<object>());
            if (!evaluating.Add(this)) throw new DeadlockException("The value depends on itself.");
            try
            {
                T value = default(T);
                var reads = Tracker.Record(() =>
                {
                    value = _evaluate();
                    // A sequence is read now, so the reads of its elements are recorded too.
                    if (value is IEnumerable sequence && !(value is string) && !(value is IQueryable) && typeof(T).IsInterface)
                        value = (T)(object)ToList(sequence);
                });
                if (IsListenedTo) { Detach(); _sources = reads; Subscribe(); }
                _value = value;
                _dirty = false;
            }
            finally { evaluating.Remove(this); }
        }

        private static object ToList(IEnumerable sequence)
        {
            var itemType = typeof(T).IsGenericType && typeof(T).GetGenericTypeDefinition() == typeof(IEnumerable<>) ? typeof(T).GetGenericArguments()[0] : null;
            if (itemType == null) return sequence;
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
            foreach (var item in sequence) list.Add(item);
            return list;
        }

        protected override void Attach() => Evaluate();

        private void Subscribe()
        {
            foreach (var source in _sources)
            {
                if (source.Value == null) ((INotifyCollectionChanged)source.Key).CollectionChanged += OnCollectionChanged;
                else ((INotifyPropertyChanged)source.Key).PropertyChanged += OnPropertyChanged;
            }
        }

        protected override void Detach()
        {
            foreach (var source in _sources)
            {
                if (source.Value == null) ((INotifyCollectionChanged)source.Key).CollectionChanged -= OnCollectionChanged;
                else ((INotifyPropertyChanged)source.Key).PropertyChanged -= OnPropertyChanged;
            }
            _sources = new List<KeyValuePair<object, string>>();
            _dirty = true;
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.PropertyName) || _sources.Any(s => s.Key == sender && s.Value == e.PropertyName)) Changed();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Changed();

        private void Changed()
        {
            _dirty = true;
            OnValueChanged();
        }
    }
}

namespace Obtics.Values
{
    public interface IValueProvider
    {
        object Value { get; }
    }

    public interface IValueProvider<T> : IValueProvider
    {
        new T Value { get; }
    }

    public static class ExpressionObserver
    {
        /// <summary>A function that gives, for each argument, a provider of the lambda's value.</summary>
        public static Func<T1, IValueProvider<TResult>> Compile<T1, TResult>(Expression<Func<T1, TResult>> lambda)
        {
            var evaluate = Expression.Lambda<Func<T1, TResult>>(Tracker.Rewrite(lambda.Body), lambda.Parameters).Compile();
            return argument => new ExpressionValueProvider<TResult>(() => evaluate(argument));
        }

        /// <summary>An expression that makes a provider of the lambda's value.</summary>
        public static Expression<Func<IValueProvider<TResult>>> Rewrite<TResult>(Expression<Func<TResult>> lambda)
        {
            var evaluate = Expression.Lambda<Func<TResult>>(Tracker.Rewrite(lambda.Body)).Compile();
            return () => new ExpressionValueProvider<TResult>(evaluate);
        }
    }

    public static class ValueProvider
    {
        /// <summary>The elements of the provider's current sequence, raising Reset when it changes.</summary>
        public static IEnumerable<T> Cascade<T>(IValueProvider<IEnumerable<T>> source) =>
            new Collections.ObservableSequence<T>(() => source.Value ?? Enumerable.Empty<T>(), new[] { (INotifyPropertyChanged)source });
    }
}

namespace Obtics.Collections
{
    /// <summary>A sequence that raises Reset when one of its sources changes, while listened to.</summary>
    internal sealed class ObservableSequence<T> : IEnumerable<T>, INotifyCollectionChanged
    {
        private readonly Func<IEnumerable<T>> _items;
        private readonly Func<IEnumerable<object>> _sources;
        private readonly List<object> _attached = new List<object>();
        private NotifyCollectionChangedEventHandler _handlers;

        public ObservableSequence(Func<IEnumerable<T>> items, IEnumerable<object> sources) : this(items, () => sources) { }

        public ObservableSequence(Func<IEnumerable<T>> items, Func<IEnumerable<object>> sources)
        {
            _items = items;
            _sources = sources;
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add { var first = _handlers == null; _handlers += value; if (first) Attach(); }
            remove { _handlers -= value; if (_handlers == null) Detach(); }
        }

        public IEnumerator<T> GetEnumerator() => _items().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private void Attach()
        {
            foreach (var source in _sources())
            {
                _attached.Add(source);
                if (source is INotifyPropertyChanged notifying) notifying.PropertyChanged += OnChanged;
                if (source is INotifyCollectionChanged collection) collection.CollectionChanged += OnChanged;
            }
        }

        private void Detach()
        {
            foreach (var source in _attached)
            {
                if (source is INotifyPropertyChanged notifying) notifying.PropertyChanged -= OnChanged;
                if (source is INotifyCollectionChanged collection) collection.CollectionChanged -= OnChanged;
            }
            _attached.Clear();
        }

        private void OnChanged(object sender, EventArgs e)
        {
            // The sources may have changed with the value: listen to the new ones.
            Detach();
            Attach();
            _handlers?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }

    public static class ObservableEnumerable
    {
        /// <summary>The value of each element's provider, raising Reset when the source or a value changes.</summary>
        public static IEnumerable<TResult> Select<TSource, TResult>(IEnumerable<TSource> source, Func<TSource, IValueProvider<TResult>> selector)
        {
            return new ObservableSequence<TResult>(
                () => source.Select(selector).Select(p => p.Value),
                () => new object[] { source }.Concat(source.Select(selector)));
        }
    }
}
