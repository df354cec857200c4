using System.Web.Mvc;
using Pleasant.Web.Mvc.Attributes;

namespace BelriZo.Website.Controllers
{
    /// <summary>
    /// The home page (the menu's first link, where a restore and a reset user's sign-out send the user): the web client's
    /// main screen, as the menu's same slot leads there when activation has expired.
    /// </summary>
    [PermitAuthenticatedUsers]
    public class HomeController : BelriZoControllerBase
    {
        public ActionResult Index()
        {
            return RedirectToAction("Index", "Main", new { area = "WebClient" });
        }
    }
}
