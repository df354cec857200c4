// Stand-in for Kendo.Mvc (not served here): the answer to a grid's data request, and ToDataSourceResult, which
// filters, counts (Total), computes the aggregates, sorts (groups first), pages and groups a query or a sequence.
// A query runs through its own LINQ provider (e.g. NHibernate) up to the page, which is then read into memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Web.Mvc;
using Kendo.Mvc.UI;

namespace Kendo.Mvc.UI
{
    public class DataSourceResult
    {
        /// <summary>The items of the page, or its groups when the request groups.</summary>
        public IEnumerable Data { get; set; }

        /// <summary>How many items pass the filter, on all pages.</summary>
        public int Total { get; set; }

        public IEnumerable<AggregateResult> AggregateResults { get; set; }

        /// <summary>The model errors by field: { "Field": { "errors": [ ... ] } }, or null.</summary>
        public object Errors { get; set; }
    }

    public class AggregateResult
    {
        public string Member { get; set; }

        public string AggregateMethodName { get; set; }

        public object Value { get; set; }
    }

    /// <summary>One group of a grouped page: its key, and its items or its subgroups.</summary>
    public class DataSourceGroup
    {
        public object Key { get; set; }

        public string Member { get; set; }

        public bool HasSubgroups { get; set; }

        public IEnumerable Items { get; set; }

        public IEnumerable<AggregateResult> Aggregates { get; set; }
    }
}

namespace Kendo.Mvc.Extensions
{
    public static class QueryableExtensions
    {
        public static DataSourceResult ToDataSourceResult(this IQueryable queryable, DataSourceRequest request)
        {
            return Create(queryable, request, x => x);
        }

        public static DataSourceResult ToDataSourceResult<TModel>(this IQueryable<TModel> queryable, DataSourceRequest request)
        {
            return Create(queryable, request, x => x);
        }

        /// <summary>Filters, sorts and pages the models, then hands on each model of the page through <paramref name="selector"/>.</summary>
        public static DataSourceResult ToDataSourceResult<TModel, TResult>(this IQueryable<TModel> queryable, DataSourceRequest request, Func<TModel, TResult> selector)
        {
            return Create(queryable, request, x => selector((TModel)x));
        }

        public static DataSourceResult ToDataSourceResult<TModel>(this IEnumerable<TModel> enumerable, DataSourceRequest request)
        {
            return Create(enumerable.AsQueryable(), request, x => x);
        }

        /// <summary>As above, with the model errors of <paramref name="modelState"/>.</summary>
        public static DataSourceResult ToDataSourceResult<TModel>(this IEnumerable<TModel> enumerable, DataSourceRequest request, ModelStateDictionary modelState)
        {
            var result = enumerable.ToDataSourceResult(request);
            result.Errors = modelState.ToDataSourceResult().Errors;
            return result;
        }

        /// <summary>A result that carries only the model errors.</summary>
        public static DataSourceResult ToDataSourceResult(this ModelStateDictionary modelState)
        {
            var errors = modelState.Where(x => x.Value.Errors.Count > 0).ToDictionary(
                x => x.Key,
                x => (object)new Dictionary<string, object> { { "errors", x.Value.Errors.Select(e => string.IsNullOrEmpty(e.ErrorMessage) && e.Exception != null ? e.Exception.Message : e.ErrorMessage).ToList() } });
            return new DataSourceResult { Data = new object[0], Errors = errors.Count > 0 ? errors : null };
        }

        private static DataSourceResult Create(IQueryable queryable, DataSourceRequest request, Func<object, object> selector)
        {
            var type = queryable.ElementType;
            if (request.Filters.Count > 0)
            {
                var item = Expression.Parameter(type, "item");
                var condition = request.Filters.Select(x => x.CreateFilterExpression(item)).Aggregate(Expression.AndAlso);
                queryable = Call(queryable, "Where", new[] { type }, Expression.Lambda(condition, item));
            }

            var result = new DataSourceResult
            {
                Total = queryable.Provider.Execute<int>(Expression.Call(typeof(Queryable), "Count", new[] { type }, queryable.Expression))
            };
            if (request.Aggregates.Count > 0)
                result.AggregateResults = Aggregate(Enumerable.Cast<object>(queryable).ToList(), type, request.Aggregates);

            var first = true;
            foreach (var sort in request.Groups.Concat(request.Sorts))
            {
                var item = Expression.Parameter(type, "item");
                var key = MemberPath.Access(item, sort.Member);
                var method = (first ? "OrderBy" : "ThenBy") + (sort.SortDirection == ListSortDirection.Descending ? "Descending" : "");
                queryable = Call(queryable, method, new[] { type, key.Type }, Expression.Lambda(key, item));
                first = false;
            }

            if (request.PageSize > 0)
            {
                if (request.Page > 1)
                    queryable = Call(queryable, "Skip", new[] { type }, Expression.Constant((request.Page - 1) * request.PageSize));
                queryable = Call(queryable, "Take", new[] { type }, Expression.Constant(request.PageSize));
            }

            var page = Enumerable.Cast<object>(queryable).ToList();
            result.Data = Group(page, type, request.Groups, 0, request.Aggregates, selector);
            return result;
        }

        private static IQueryable Call(IQueryable queryable, string method, Type[] typeArguments, Expression argument)
        {
            var quoted = argument is LambdaExpression ? Expression.Quote(argument) : argument;
            return queryable.Provider.CreateQuery(Expression.Call(typeof(Queryable), method, typeArguments, queryable.Expression, quoted));
        }

        private static IList Group(List<object> items, Type type, IList<GroupDescriptor> groups, int level, IList<AggregateDescriptor> aggregates, Func<object, object> selector)
        {
            if (level == groups.Count)
                return items.Select(selector).ToList();
            var key = MemberPath.Getter(type, groups[level].Member);
            return items.GroupBy(key).Select(x => new DataSourceGroup
            {
                Key = x.Key,
                Member = groups[level].Member,
                HasSubgroups = level + 1 < groups.Count,
                Items = Group(x.ToList(), type, groups, level + 1, aggregates, selector),
                Aggregates = Aggregate(x.ToList(), type, aggregates)
            }).ToList();
        }

        private static List<AggregateResult> Aggregate(List<object> items, Type type, IList<AggregateDescriptor> aggregates)
        {
            return aggregates.Select(x =>
            {
                var values = items.Select(MemberPath.Getter(type, x.Member)).ToList();
                var present = values.Where(v => v != null).ToList();
                object value;
                switch (x.Function)
                {
                    case "count": value = values.Count; break;
                    case "sum": value = present.Sum(v => Convert.ToDecimal(v)); break;
                    case "average": value = present.Count == 0 ? (object)null : present.Average(v => Convert.ToDecimal(v)); break;
                    case "min": value = present.Count == 0 ? null : present.Min(); break;
                    case "max": value = present.Count == 0 ? null : present.Max(); break;
                    default: throw new NotSupportedException("Unknown aggregate function: " + x.Function);
                }
                return new AggregateResult { Member = x.Member, AggregateMethodName = x.Function, Value = value };
            }).ToList();
        }
    }
}
