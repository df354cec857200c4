using System;
using Autofac;
using Pleasant.Autofac.Mvc;

namespace Owin
{
	/// <summary>
	/// Contains extensions for the IAppBuilder.
	/// </summary>
	public static class AppBuilderExtensions
	{
		/// <summary>
		/// Configures the OWIN middleware and MVC/WebAPI to supply dependencies from a
		/// Autofac container.
		/// </summary>
		/// <param name="app">The IAppBuilder instance.</param>
		/// <returns>The Autofac container.</returns>
		public static IContainer UsePleasantAutofac(this IAppBuilder app)
		{
			return UsePleasantAutofac(app, PleasantAutofacMvc.Initialize);
		}

		/// <summary>
		/// Configures the OWIN middleware and MVC/WebAPI to supply dependencies from a
		/// Autofac container.
		/// </summary>
		/// <param name="app">The IAppBuilder instance.</param>
		/// <param name="rootContainerInitializer">A function that returns the configured root container.</param>
		/// <returns>The Autofac container.</returns>
		public static IContainer UsePleasantAutofac(this IAppBuilder app, Func<IContainer> rootContainerInitializer)
		{
			if (app == null)
			{
				throw new ArgumentNullException("app");
			}

			if (rootContainerInitializer == null)
			{
				throw new ArgumentNullException("rootContainerInitializer");
			}

			// The initializer runs before any middleware is added, so the container exists when
			// the Autofac middleware needs it.
			var container = rootContainerInitializer();

			// Autofac middleware goes first so each request has a lifetime scope before MVC runs;
			// UseAutofacMvc relies on that scope.
			app.UseAutofacMiddleware(container);
			app.UseAutofacMvc();

			return container;
		}
	}
}
