/*
 * Chooses the image browser's root folder for each request. When the config marks template images
 * as shared, every template uses one root folder. Otherwise each template uses its own subfolder,
 * named by the request's TemplateId value.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Routing;
using Pleasant.Templating.Mvc.Config;
using Pleasant.VirtualFileSystem;
using Pleasant.Web.Mvc.Attributes;
using Pleasant.Web.Mvc.ControllerBases;

namespace Pleasant.Templating.Mvc.Controllers {
	[PermitAllUsers]
	[RouteArea("Templating")]
	[RoutePrefix("TemplateImageBrowser")]
	[OverrideableRoute("{action}")]
	public class TemplateImageBrowserController : VirtualFileSystemImageBrowserController {
		private readonly IPleasantTemplatingMvcConfig _config;

		public TemplateImageBrowserController(IPleasantTemplatingMvcConfig config) {
			if (config == null) {
				throw new ArgumentNullException("config");
			}
			_config = config;
		}

		public override string Root {
			get {
				if (_config.SharedTemplateImages) {
					return _config.TemplateImgRootFolder;
				}
				string templateId = ValueProvider.GetValue("TemplateId").AttemptedValue;
				// Rejects null, ".", ".." and any value containing '/', '\\' or ':' with a 400
				// error, so a value such as "../x" cannot point outside the configured root.
				if (!IsSingleFolderName(templateId)) {
					throw new HttpException(400, "Invalid template id.");
				}
				return Vfs.PathCombine(_config.TemplateImgRootFolder, templateId);
			}
		}

		private static bool IsSingleFolderName(string name) {
			return name != null
			       && name != "."
			       && name != ".."
			       && name.IndexOfAny(new[] { '/', '\\', ':' }) < 0;
		}
	}
}
