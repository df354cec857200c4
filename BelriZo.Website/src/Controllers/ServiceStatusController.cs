/*
 * Health check open to unauthenticated callers. It opens a data scope and reads one access row,
 * answering "SUCCESS" only when that works.
 */
using Pleasant.Web.Mvc;
using System;
using System.Linq;
using BelriZo.Business;
using System.Web.Mvc;
using System.Web.Routing;
using MelveTec;
using BelriZo.Business.Data;

namespace BelriZo.Website.Controllers
{
    public class ServiceStatusController : BelriZoControllerBase
    {
        [AllowAnonymous]
        public ActionResult Index()
        {
            using (var scope = new DataScope())
            {
                // First throws when the table is empty, and any database failure also throws, so
                // either case ends in an error response instead of SUCCESS.
                var c = scope.Repository.Linq<IAccessRow>().First();
                return Content("SUCCESS");
            }
        }
    }
}
