/*
 * Lets ASP.NET read views and files from assembly manifest resources through virtual paths of the
 * form ~/#EmbeddedResource#/{assembly}/{resource}. EmbeddedViewPathProvider defers to the base
 * provider for real files and falls back to an embedded resource only when the path carries the
 * marker and the resource exists. EmbeddedResourceFile parses such paths and opens the resource
 * stream, and GetEmbeddedResourcePath builds one from an assembly and a resource name.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web.Caching;
using System.Web.Hosting;
using System.Web.Mvc;

namespace Pleasant.Web.Mvc
{
	public class EmbeddedViewPathProvider : VirtualPathProvider
	{
		private static bool ResourceFileExists(string virtualPath)
		{
			// A null name means the marker is absent or nothing follows it with a slash.
			var resourceName = EmbeddedResourceFile.GetResourceName(virtualPath);
			if (resourceName == null) return false;

			// The assembly is loaded from the path's first segment; Assembly.Load throws for a
			// name it cannot find rather than returning false.
			var assembly = Assembly.Load(EmbeddedResourceFile.GetAssemblyName(virtualPath));
			return (assembly.GetManifestResourceNames().Contains(resourceName));
		}
		
		public override bool FileExists(string virtualPath)
		{
			// A file on disk wins over an embedded resource with the same virtual path.
			return base.FileExists(virtualPath) || EmbeddedResourceFile.IsEmbeddedResourceFile(virtualPath) && ResourceFileExists(virtualPath);
		}

		public override VirtualFile GetFile(string virtualPath)
		{
			// The same order as FileExists: the disk file is returned whenever one exists.
			if (!base.FileExists(virtualPath) && EmbeddedResourceFile.IsEmbeddedResourceFile(virtualPath))
			{
				return new EmbeddedResourceFile(virtualPath);
			}
			return base.GetFile(virtualPath);
		}

		public override CacheDependency GetCacheDependency(string virtualPath, IEnumerable virtualPathDependencies, DateTime utcStart)
		{
			
			// Embedded paths have no file on disk to watch, so no dependency is returned for them.
			if (EmbeddedResourceFile.IsEmbeddedResourceFile(virtualPath))
				return null;
			return base.GetCacheDependency(virtualPath, virtualPathDependencies, utcStart);
		}
	}

	public class EmbeddedResourceFile : VirtualFile
	{
		public const string EmbeddedResourcePathPrefix = "/#EmbeddedResource#/";
		/// <summary>
		/// Matches lazily up to the first marker, so anything before it, such as "~" or an
		/// application path, is stripped along with it.
		/// </summary>
		private static readonly Regex _resourcePathPrefixStripper = new Regex("^.*?/#EmbeddedResource#/");

		public EmbeddedResourceFile(string virtualPath)
			: base(virtualPath)
		{
		}

		public static bool IsEmbeddedResourceFile(string virtualPath)
		{
			return _resourcePathPrefixStripper.IsMatch(virtualPath);
		}

		/// <summary>
		/// Returns the name of the resource.
		/// </summary>
		/// <param name="virtualPath">A virtual path like ~/#EmbeddedResource#/{assembly name}/{resource name}</param>
		/// <returns>The name of the resource</returns>
		internal static string GetResourceName(string virtualPath)
		{
			if (!IsEmbeddedResourceFile(virtualPath)) return null;

			virtualPath = _resourcePathPrefixStripper.Replace(virtualPath, "");
			// Example:
			// "~/#EmbeddedResource#/Pleasant.Web.Mvc/Pleasant.Web.Mvc.Views.Home.Index.cshtml"
			// strips to "Pleasant.Web.Mvc/Pleasant.Web.Mvc.Views.Home.Index.cshtml", and the
			// resource name is everything after the first slash.
			if (!virtualPath.Contains("/")) return null;
			return virtualPath.Substring(virtualPath.IndexOf('/') + 1);
		}

		/// <summary>
		/// Returns the name of the assembly containing the embedded resource
		/// </summary>
		/// <param name="virtualPath">A virtual path like ~/#EmbeddedResource#/{assembly name}/{resource name}</param>
		/// <returns>The name of the assembly</returns>
		internal static string GetAssemblyName(string virtualPath)
		{
			if (!IsEmbeddedResourceFile(virtualPath)) return null;

			virtualPath = _resourcePathPrefixStripper.Replace(virtualPath, "");
			if (!virtualPath.Contains("/")) return null;
			// The assembly name is the text before that first slash, "Pleasant.Web.Mvc" in the
			// example above.
			return virtualPath.Substring(0, virtualPath.IndexOf('/'));
		}

		internal static string GetEmbeddedResourcePath(Assembly assembly, string virtualPath)
		{
			// Uses the simple assembly name, the FullName up to its first comma, which drops
			// version, culture and key token; the second argument is the resource name.
			return "~" + EmbeddedResourcePathPrefix + 
				assembly.FullName.Substring(0, assembly.FullName.IndexOf(','))
				+ "/" + virtualPath;
		}

		public override Stream Open()
		{
			var assembly = Assembly.Load(GetAssemblyName(VirtualPath));
			var resourcePath = GetResourceName(VirtualPath);

			// GetManifestResourceStream returns null for a name the assembly does not hold.
			return assembly.GetManifestResourceStream(resourcePath);
		}
	}
}
