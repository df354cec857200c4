/*
 * Registers one style bundle containing every Content/pleasant file matching pleasant.activation.*
 * at its own virtual path.
 */
using Pleasant.Extensions;
using System.Web.Optimization;

namespace Pleasant.Activation.Mvc
{
	public class PleasantActivationMvcBundleConfig
	{
		public static void RegisterBundles()
		{
			BundleTable.Bundles.Add(
				new StyleBundle("~/Content/pleasant/activation/css").Include("~/Content/pleasant/pleasant.activation.*")
			);
		}
	}
}
