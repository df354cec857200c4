/*
 * Runs a Kendo grid request against a query through a resolver's projection, then has the resolver
 * load its lazy data with a model reader. The repository overload creates a model writer and
 * passes it on as that reader.
 */
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using System;
using System.Linq;
using BelriZo.Business;
using BelriZo.Business.Data;
using MelveTec;

namespace BelriZo.Website
{
    public static class ExtendedQueryResolverExtensions
    {
        public static DataSourceResult ToDataSourceResult<T>(this ExtendedQueryResolver<T> resolver,
            DataRepository repo, IQueryable<T> query, DataSourceRequest request)
        {
            // The repository is checked here because the writer is created from it before the
            // other overload runs its own checks.
            if (repo == null)
            {
                throw new ArgumentNullException(nameof(repo));
            }
            return ToDataSourceResult(resolver, repo.CreateBelriZoModelWriter(), query, request);
        }

        public static DataSourceResult ToDataSourceResult<T>(this ExtendedQueryResolver<T> resolver,
            IBelriZoModelReader reader, IQueryable<T> query, DataSourceRequest request)
        {
            if (resolver == null)
            {
                throw new ArgumentNullException(nameof(resolver));
            }
            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }
            if (query == null)
            {
                throw new ArgumentNullException(nameof(query));
            }
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The paged, sorted and filtered projection is built first, and LoadLazyData runs only
            // after it. ret is not rebuilt afterwards.
            var ret = query.ToDataSourceResult(request, resolver.Projection);
            resolver.LoadLazyData(reader);
            return ret;
        }
    }
}
