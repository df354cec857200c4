/*
 * Returns the build number and build date as plain text at the Version route, with the date
 * formatted as year-month-day hours:minutes.
 */
using System;
using System.Web.Mvc;
using Pleasant.EnvironmentInfo;
using Pleasant.Web.Mvc.Attributes;
using Pleasant.Web.Mvc.ControllerBases;

namespace Pleasant.Web.Mvc.Controllers {
  [RoutePrefix("Version"), PermitAllUsers]
  public sealed class VersionController : PleasantController {
    private readonly IVersionInfoProvider _versionInfo;

    public VersionController(IVersionInfoProvider versionInfo) {
      if (versionInfo == null) throw new ArgumentNullException("versionInfo");

      _versionInfo = versionInfo;
    }

    [Route(Name = "Version")]
    public ActionResult Index() {
      return Content(string.Format("Build Number: {0}\nBuild Date: {1:yyyy-MM-dd HH:mm}", _versionInfo.Version, _versionInfo.BuildDate));
    }
  }
}
