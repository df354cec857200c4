/*
 * Attaches a query string of installation and license details to ViewBag.FeedbackArguments on view
 * results. OnActionExecuted skips results that are not views, and in the multi-tenant demo it also
 * skips URLs containing "DemoExpired". Otherwise GetFeedbackArguments builds the string, and
 * GenerateArgumentsChecksum supplies a three-digit code that is spliced into it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.Mvc;
using BelriZo.Business.Data;
using Pleasant.Core;
using MelveTec;
using Pleasant.DependencyInjection;
using Pleasant.EnvironmentInfo;
using Pleasant.Extensions;
using SelviTia.Support;

namespace BelriZo.Website.Filters
{
    public class FeedbackDataFilterAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuted(ActionExecutedContext filterContext)
        {
            // Get view result
            var viewResult = filterContext.Result as ViewResult;
            if (viewResult == null)
                return;

            if (PasswordServerActivation.IsMultiTenantDemo)
            {
                if (filterContext.RequestContext.HttpContext.Request.RawUrl.Contains("DemoExpired"))
                {
                    return;
                }
            }

            viewResult.ViewBag.FeedbackArguments = GetFeedbackArguments();

            base.OnActionExecuted(filterContext);
        }

        private static string GetFeedbackArguments()
        {
            using (var dataScope = new DataScope())
            {
                // Creates and saves an install record with a new id when none exists, so the
                // FeedID stays the same on later requests.
                var install = dataScope.Repository.SingleOrDefault<IInstall>();
                if (install == null)
                {
                    install = EntityFactory.Create<IInstall>();
                    install.InstallationId = Guid.NewGuid();
                    dataScope.Repository.SaveAndFlush(install);
                }

                var userLimit = PasswordServerActivation.UserLimit;
                var registered = PasswordServerActivation.IsRegistered;
                var edition = "";
                if (registered)
                    edition = PasswordServerActivation.Edition;
                else
                    edition = "Unregistered";

                var versionInfo = Service.Get<IVersionInfoProvider>();
                var version = versionInfo.Version;

                // For example, version 2.1, edition Pro and limit 10 give "Version=2.1.Pro10"; an
                // unregistered install shows "Unregistered" where the edition would be.
                var newsFeedArguments = "FeedID=" + install.InstallationId + "&Version=" + version + "." + edition + userLimit;

                var licenseKey = (string) null;

                if (PasswordServerActivation.HasOldLicense)
                {
                    licenseKey = PasswordServerActivation.GetOldKeyFromFile();
                }

                // A key from an old license file comes first. The current key is used only when
                // that is blank and the install is registered, and with neither key no Hash is
                // added.
                if (string.IsNullOrWhiteSpace(licenseKey))
                {
                    if (registered)
                        licenseKey = PasswordServerActivation.LicenseKey;
                }

                if (!string.IsNullOrWhiteSpace(licenseKey))
                {
                    var hash = Hashing.SHA1Base64String(licenseKey.ToBytes());
                    newsFeedArguments += "&Hash=" + hash;
                }

                var basedir = AppDomain.CurrentDomain.BaseDirectory;
                var etcpath = basedir + @"..\";
                var refPath = etcpath + "ref.ini";

                if (File.Exists(refPath))
                {
                    var refContents = File.ReadAllText(refPath);
                    // Matches "Ref", then a value, "=" and the same value again, so "RefABC=ABC"
                    // yields "ABC"; with no match the group is empty and "&ref=" is appended with
                    // no value.
                    var match = Regex.Match(refContents, @"Ref(.+)=\1");
                    var g = match.Groups[1];
                    newsFeedArguments += "&ref=" + g;
                }

                var checksum = GenerateArgumentsChecksum(newsFeedArguments);

                var charToInsert = string.Format("{0:000}", checksum);

                // Puts the checksum just before "&Version", so checksum 42 gives
                // "FeedID=...042&Version=...".
                var argId = newsFeedArguments.Replace("&Version", charToInsert + "&Version");

                return argId;
            }            
        }

        private static int GenerateArgumentsChecksum(string newsFeedArguments)
        {
            // Sums the character codes and keeps the last three digits, so "AB" (65 + 66 = 131)
            // gives 131 and a sum of 2345 gives 345.
            var checksum = newsFeedArguments.ToCharArray().Sum(c => (int) (c));

            checksum = checksum%1000;

            return checksum;

        }

    }
}
