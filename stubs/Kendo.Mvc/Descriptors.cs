// Stand-in for Kendo.Mvc (not served here): what a grid asks of its data (sort, group, aggregates, filters), and
// how a filter becomes a LINQ predicate that both in-memory sequences and NHibernate queries can run.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;

namespace Kendo.Mvc
{
    public class SortDescriptor
    {
        public string Member { get; set; }

        public ListSortDirection SortDirection { get; set; }
    }

    /// <summary>Groups the items by a member; the groups follow its sort direction.</summary>
    public class GroupDescriptor : SortDescriptor
    {
    }

    public class AggregateDescriptor
    {
        public string Member { get; set; }

        /// <summary>count, sum, average, min or max.</summary>
        public string Function { get; set; }
    }

    public interface IFilterDescriptor
    {
        /// <summary>The condition on <paramref name="instance"/>, an item of the filtered sequence.</summary>
        Expression CreateFilterExpression(Expression instance);
    }

    public enum FilterOperator
    {
        IsLessThan,
        IsLessThanOrEqualTo,
        IsEqualTo,
        IsNotEqualTo,
        IsGreaterThanOrEqualTo,
        IsGreaterThan,
        StartsWith,
        EndsWith,
        Contains,
        DoesNotContain,
        IsNull,
        IsNotNull,
        IsEmpty,
        IsNotEmpty
    }

    public enum FilterCompositionLogicalOperator
    {
        And,
        Or
    }

    public class CompositeFilterDescriptor : IFilterDescriptor
    {
        public FilterCompositionLogicalOperator LogicalOperator { get; set; }

        public IList<IFilterDescriptor> FilterDescriptors { get; } = new List<IFilterDescriptor>();

        public Expression CreateFilterExpression(Expression instance)
        {
            var parts = FilterDescriptors.Select(x => x.CreateFilterExpression(instance)).ToList();
            if (parts.Count == 0)
                return Expression.Constant(true);
            return parts.Aggregate((a, b) => LogicalOperator == FilterCompositionLogicalOperator.And ? Expression.AndAlso(a, b) : Expression.OrElse(a, b));
        }
    }

    /// <summary>Compares a member (a dotted path) with a value; text compares without regard to case.</summary>
    public class FilterDescriptor : IFilterDescriptor
    {
        public string Member { get; set; }

        public FilterOperator Operator { get; set; }

        /// <summary>The value as posted (string, decimal, bool, DateTime or null); it is converted to the member's type.</summary>
        public object Value { get; set; }

        public Expression CreateFilterExpression(Expression instance)
        {
            var member = MemberPath.Access(instance, Member);
            var type = member.Type;
            var nullable = !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
            var isNull = nullable ? Expression.Equal(member, Expression.Constant(null, type)) : (Expression)Expression.Constant(false);
            switch (Operator)
            {
                case FilterOperator.IsNull:
                    return isNull;
                case FilterOperator.IsNotNull:
                    return Expression.Not(isNull);
                case FilterOperator.IsEmpty:
                    return Expression.Equal(member, Expression.Constant(string.Empty));
                case FilterOperator.IsNotEmpty:
                    return Expression.NotEqual(member, Expression.Constant(string.Empty));
            }

            var value = ConvertTo(Value, type);
            if (type == typeof(string) && value != null)
                return CompareText(member, isNull, ((string)value).ToLower());
            if (value == null && Operator != FilterOperator.IsEqualTo && Operator != FilterOperator.IsNotEqualTo)
                return Expression.Constant(false);

            var constant = Expression.Constant(value, type);
            Expression left = member, right = constant;
            var underlying = Nullable.GetUnderlyingType(type) ?? type;
            if (underlying.IsEnum && Operator != FilterOperator.IsEqualTo && Operator != FilterOperator.IsNotEqualTo)
            {
                var number = type == underlying ? Enum.GetUnderlyingType(underlying) : typeof(Nullable<>).MakeGenericType(Enum.GetUnderlyingType(underlying));
                left = Expression.Convert(member, number);
                right = Expression.Convert(constant, number);
            }
            switch (Operator)
            {
                case FilterOperator.IsEqualTo: return Expression.Equal(left, right);
                case FilterOperator.IsNotEqualTo: return Expression.NotEqual(left, right);
                case FilterOperator.IsLessThan: return Expression.LessThan(left, right);
                case FilterOperator.IsLessThanOrEqualTo: return Expression.LessThanOrEqual(left, right);
                case FilterOperator.IsGreaterThan: return Expression.GreaterThan(left, right);
                case FilterOperator.IsGreaterThanOrEqualTo: return Expression.GreaterThanOrEqual(left, right);
                default: throw new NotSupportedException("The operator " + Operator + " applies to text only.");
            }
        }

        private Expression CompareText(Expression member, Expression isNull, string value)
        {
            var lower = Expression.Call(member, typeof(string).GetMethod("ToLower", Type.EmptyTypes));
            var constant = Expression.Constant(value);
            Func<string, Expression> call = name => Expression.AndAlso(Expression.Not(isNull), Expression.Call(lower, typeof(string).GetMethod(name, new[] { typeof(string) }), constant));
            Func<ExpressionType, Expression> compare = kind => Expression.AndAlso(Expression.Not(isNull),
                Expression.MakeBinary(kind, Expression.Call(typeof(string).GetMethod("Compare", new[] { typeof(string), typeof(string) }), lower, constant), Expression.Constant(0)));
            switch (Operator)
            {
                case FilterOperator.IsEqualTo: return Expression.AndAlso(Expression.Not(isNull), Expression.Equal(lower, constant));
                case FilterOperator.IsNotEqualTo: return Expression.OrElse(isNull, Expression.NotEqual(lower, constant));
                case FilterOperator.StartsWith: return call("StartsWith");
                case FilterOperator.EndsWith: return call("EndsWith");
                case FilterOperator.Contains: return call("Contains");
                case FilterOperator.DoesNotContain: return Expression.Not(call("Contains"));
                case FilterOperator.IsLessThan: return compare(ExpressionType.LessThan);
                case FilterOperator.IsLessThanOrEqualTo: return compare(ExpressionType.LessThanOrEqual);
                case FilterOperator.IsGreaterThan: return compare(ExpressionType.GreaterThan);
                default: return compare(ExpressionType.GreaterThanOrEqual);
            }
        }

        private static object ConvertTo(object value, Type type)
        {
            if (value == null)
                return null;
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsInstanceOfType(value))
                return value;
            if (target.IsEnum)
                return value is string name ? Enum.Parse(target, name, true) : Enum.ToObject(target, Convert.ChangeType(value, Enum.GetUnderlyingType(target), CultureInfo.InvariantCulture));
            if (target == typeof(Guid))
                return Guid.Parse(value.ToString());
            if (target == typeof(TimeSpan))
                return TimeSpan.Parse(value.ToString(), CultureInfo.InvariantCulture);
            if (target == typeof(DateTimeOffset))
                return new DateTimeOffset((DateTime)Convert.ChangeType(value, typeof(DateTime), CultureInfo.InvariantCulture));
            if (target == typeof(string))
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }
    }

    internal static class MemberPath
    {
        /// <summary>instance.A.B for the member path "A.B".</summary>
        public static Expression Access(Expression instance, string path)
        {
            return path.Split('.').Aggregate(instance, Expression.PropertyOrField);
        }

        /// <summary>A compiled getter of the member path over items of <paramref name="type"/>.</summary>
        public static Func<object, object> Getter(Type type, string path)
        {
            var item = Expression.Parameter(typeof(object), "item");
            var body = Access(Expression.Convert(item, type), path);
            return Expression.Lambda<Func<object, object>>(Expression.Convert(body, typeof(object)), item).Compile();
        }
    }
}
