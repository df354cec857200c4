/*
 * Defines three authorization levels and the settings contract: the required level,
 * attribute-routing constraints as name-to-type pairs, and a grid flag.
 */
using System;
using System.Collections.Generic;

namespace Pleasant.Web.Mvc.Config
{
	public enum RequiredAuthorization
	{
		None,
		Authentication,
		Permission
	}

	public interface IPleasantWebMvcConfig
	{
		RequiredAuthorization RequiredAuthorization { get; }

		IEnumerable<KeyValuePair<string, Type>> AttributeRoutingConstraints { get; }

		bool EnforceGridOptimization { get; }
	}
}
