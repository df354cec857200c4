/*
 * A component that lists its script modules and stylesheets and writes its initialization script.
 */
using System.Collections.Generic;

namespace Pleasant.Web.Mvc.UI
{
	public interface IScriptableComponent
	{
		IList<string> Modules { get; }

		IList<string> Stylesheets { get; }

		string WriteInitializationScript();
	}
}
