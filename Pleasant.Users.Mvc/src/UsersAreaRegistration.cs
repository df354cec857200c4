/*
 * Registers the Users area so URLs of the form Users/{controller}/{action}/{id} reach its
 * controllers; plain "Users" goes to HomeController.Index, and id may be omitted.
 */
using System;
using System.Web.Mvc;

namespace Pleasant.Users.Mvc
{
  public class UsersAreaRegistration : AreaRegistration 
  {
    public override string AreaName
    {
      get
      {
        return "Users";
      }
    }
        
    public override void RegisterArea(AreaRegistrationContext context) 
    {
      context.MapRoute(
        "Users_default",
        "Users/{controller}/{action}/{id}",
        new { controller = "Home", action = "Index", id = UrlParameter.Optional }
      );
    }
  }
}
