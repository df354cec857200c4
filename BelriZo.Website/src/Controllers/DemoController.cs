using System;
using System.Web;
using System.Web.Http;
using BelriZo.Website.Filters;
using System.Web.Mvc;
using Pleasant.Web.Mvc.Attributes;

namespace BelriZo.Website.Controllers
{
   /// <summary>
   /// Plain message pages; PermitAllUsers lets any user reach them, including users who have been
   /// refused elsewhere.
   /// </summary>
   public  class DemoController:BelriZoControllerBase
    {
       /// <summary>
        /// Action to display Demo Expired message
       /// </summary>
        [PermitAllUsers]
       public ActionResult DemoExpired()
       {
           return View();
       }
        /// <summary>
        /// Action to display Access Denied message
        /// </summary>
        [PermitAllUsers]
        public ActionResult AccessDenied()
        {
            return View();
        }

        /// <summary>
        /// Shown when Active Directory sign-in is turned off.
        /// </summary>
        [PermitAllUsers]
        public ActionResult ActiveDirectoryDisabled()
        {
            return View();
        }
    }
}
