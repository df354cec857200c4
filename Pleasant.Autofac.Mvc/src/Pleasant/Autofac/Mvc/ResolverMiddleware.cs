/*
 * For each OWIN request, puts the IResolver from the request's Autofac lifetime scope on the
 * context for later middleware, then clears it once the rest of the pipeline completes.
 */
using System.Threading.Tasks;

using Autofac;
using Autofac.Integration.Owin;

using Microsoft.Owin;

using Pleasant.Extensions;

namespace Pleasant.Autofac.Mvc
{
	internal class ResolverMiddleware : OwinMiddleware
	{
		public ResolverMiddleware(OwinMiddleware next)
			: base(next)
		{
		}

		public override async Task Invoke(IOwinContext context)
		{
			context.SetDependencyResolver(context.GetAutofacLifetimeScope().Resolve<DependencyInjection.IResolver>());
			await this.Next.Invoke(context);
			context.SetDependencyResolver(null);
		}
	}
}
