/*
 * Supplies a database engine configuration and an action taking a DatabaseEngine.
 */
using System;
using MelveTec;

namespace Pleasant.Web.Mvc.Config
{
	public interface IMelveTecMvcConfig
	{
		DatabaseEngineConfiguration EngineConfiguration { get; }

		Action<DatabaseEngine> DatabaseStartupAction { get; }
	}
}
