using System;
using System.Collections.Generic;
using System.Threading;
using System.Web;
using System.Web.Mvc;
using Pleasant.Web.Mvc.Filters;
using Pleasant.Web.Mvc.Attributes;

namespace Pleasant.Users.Mvc.Controllers
{
  public class OAuth2Controller : Controller
  {
    private static Dictionary<string, List<DateTimeOffset>> _failedLogins = new Dictionary<string, List<DateTimeOffset>>();
    private static readonly object _failedLoginsLock = new object();
    // A failed attempt counts towards the delay for this long, and no delay is longer.
    private static readonly TimeSpan _failedLoginLifetime = TimeSpan.FromMinutes(15);

    [HttpPost()]
    [PermitAllUsers()]
    [OutputCache(NoStore = true, Duration = 0)]
    public ActionResult Token()
    {
      Response.AddHeader("Pragma", "no-cache");

      // Get grant type, which must be 'password'.
      string grantType = ValueProvider.GetValue("grant_type").AttemptedValue;
      if (grantType != "password")
      {
        Response.StatusCode = 400;
        return Json(new { error = "unsupported_grant_type" });
      }

      // Get username and password.
      string username = ValueProvider.GetValue("username").AttemptedValue;
      string password = ValueProvider.GetValue("password").AttemptedValue;

      // Increasing delay after each failed attempt of the last 15 minutes.
      // Still vulnerable to botnets.
      int failedCount = 0;
      lock (_failedLoginsLock)
      {
        List<DateTimeOffset> failures;
        if (_failedLogins.TryGetValue(username, out failures))
        {
          failures.RemoveAll(f => f < DateTimeOffset.Now - _failedLoginLifetime);
          failedCount = failures.Count;
        }
      }
      if (failedCount > 0)
      {
        Thread.Sleep(GetFailedLoginDelay(failedCount));
      }

      // Look up user by username and password.
      var user = UserBase.FindOne(username, password);
      if (user == null)
      {
        lock (_failedLoginsLock)
        {
          if (!_failedLogins.ContainsKey(username))
          {
            _failedLogins[username] = new List<DateTimeOffset>();
          }
          _failedLogins[username].Add(DateTimeOffset.Now);
        }

        return Json(new { error = "invalid_grant", description = "Invalid username or password." });
      }

      // Clear brute force data for this user.
      lock (_failedLoginsLock)
      {
        _failedLogins.Remove(username);
      }

      return Json(new { access_token = string.Empty, token_type = "bearer", expires_in = 0 });
    }

    private static int GetFailedLoginDelay(int failedCount)
    {
      long delay = (1L << Math.Min(failedCount, 30)) * 1000;
      return (int)Math.Min(delay, (long)_failedLoginLifetime.TotalMilliseconds);
    }

    [PermitAllUsers()]
    public ActionResult TestForm()
    {
      return View();
    }
  }
}
