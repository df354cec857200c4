/*
 * Ties the processing engine to the MVC application lifecycle, starting it after application start
 * and shutting it down when the application shuts down.
 */
using System;
using System.Collections.Generic;
using Pleasant.Web.Mvc;
using Pleasant.Web.Mvc.Activation;

namespace Pleasant.Processing.Mvc
{
	public class PleasantProcessingMvcActivator : IMvcModuleActivator
	{
		/// <summary>
		/// Lazy, so the engine is only resolved when PostApplicationStart or ApplicationShutdown
		/// first reads Value.
		/// </summary>
		readonly Lazy<IProcessingEngine> _processingEngine;
		public PleasantProcessingMvcActivator(Lazy<IProcessingEngine> processingEngine)
		{
			if (processingEngine == null) throw new ArgumentNullException("processingEngine");
			_processingEngine = processingEngine;
		}

		public IEnumerable<Type> Dependencies
		{
			get { return new[] { typeof(MelveTecMvcActivator) }; }
		}

		public void PreApplicationStart()
		{
			
		}

		public void PostApplicationStart()
		{
			_processingEngine.Value.Start();
		}


		public void ApplicationShutdown()
		{
			_processingEngine.Value.Shutdown(true);
		}
	}
}
