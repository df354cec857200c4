/*
 * Finishes a V4-to-V5 directory migration one user directory at a time. The GET action asks the
 * migrator for the next directory that is still invalid and shows a form built from that directory
 * and its deserialized schema. When no invalid directory remains, it removes the migration filter
 * and redirects to the site root. The POST action submits credentials and the unique-id field for
 * one directory. On success it reports disconnected users and roles and redirects back to GET, so
 * the cycle repeats until all directories are done. On failure it shows the form again with the
 * password cleared.
 */
using System.Linq;
using System.Web.Mvc;
using System.Web.Mvc.Routing;
using MelveTec;
using Pleasant.Extensions;
using Pleasant.Web.Mvc.Attributes;
using BeltaTor.DirectoryServices;
using BeltaTor.Migration;
using BeltaTor.Model;
using BeltaTor.Mvc.Localization;
using BeltaTor.Mvc.Models.CompleteMigration;
using System.Collections.Generic;

namespace BeltaTor.Mvc.Controllers
{
    [RouteArea("Users")]
    public class CompleteMigrationController : IdentityControllerBase
    {
        private readonly FinalizeIdentityFromV4Migrator finalizeIdentityFromV4Migrator;
        private readonly IDirectoryConnectionFactory directoryoConnectionFactory;

        public CompleteMigrationController(
            IIdentityConfigurationSource identityConfigSource,
            IIdentityMvcConfigurationSource mvcConfigSource,
            IDirectoryConnectionFactory directoryConnectionFactory)
            : base(identityConfigSource, mvcConfigSource)
        {
            this.directoryoConnectionFactory = directoryConnectionFactory;
            // The migrator is built here from the same configuration source and connection factory
            // that the controller receives.
            this.finalizeIdentityFromV4Migrator = new FinalizeIdentityFromV4Migrator(identityConfigSource, directoryConnectionFactory);
        }

        [HttpGet]
        [OverrideableRoute(@"~/Startup/CompleteMigration")]
        [PermitAllUsers]
        [ReadTransaction]
        public ActionResult CompleteMigration()
        {
            // Each GET handles only the next remaining invalid directory, and the redirect after a
            // successful POST brings the user back here for the one after it.
            if (this.finalizeIdentityFromV4Migrator.HasInvalidUserDirectory())
            {
                var userDirectory = this.finalizeIdentityFromV4Migrator.NextInvalidUserDirectory();
                var schema = this.directoryoConnectionFactory.GetSchemaSerializer(userDirectory).DeserializeFrom(userDirectory);
                return View(VMCompleteDirectoryMigration.FromModel(userDirectory, schema));
            }
            else
            {
                IdentityV5MigrationFilter.Remove();
                return Redirect("/");
            }
        }

        [OverrideableRoute(@"~/Startup/CompleteMigration")]
        [PermitAllUsers]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult CompleteMigration(VMCompleteDirectoryMigration vm)
        {
            var ret = this.finalizeIdentityFromV4Migrator.FinishUniqueDirectoryIdMigration(vm.Id, vm.Username, vm.Password, vm.UniqueDirectoryIdField);

            // The directory is loaded after the migrator call, so the disconnection counts and the
            // refreshed fields reflect its state after the attempt.
            using (var dataScope = new ReadTransactionDataScope())
            {
                var directory = dataScope.Repository.Single<IUserDirectory>(vm.Id);
                if (ret)
                {
                    EvaluateDisconnections(directory);
                    return RedirectToAction("CompleteMigration");
                }
                else
                {
                    AlertMessenger.Error(BeltaTor_Mvc_Resources.ErrorOccuredCheckLogForMoreDetails);
                    var schema = this.directoryoConnectionFactory.GetSchemaSerializer(directory).DeserializeFrom(directory);
                    // Read-only fields are refilled from the stored directory and its schema
                    // before the form is shown again.
                    vm.RefreshReadOnlyFields(directory, schema);
                    // clear password
                    vm.Password = null;
                    // Clearing the view model alone is not enough, because MVC's HTML helpers
                    // render the attempted value held in ModelState. The Password entry is
                    // therefore replaced with a null value too.
                    var pswValue = ModelState["Password"];
                    pswValue.Value = new ValueProviderResult(null, null, System.Globalization.CultureInfo.CurrentCulture);

                    return View(vm);
                }
            }
        }

        [NonAction]
        private void EvaluateDisconnections(IUserDirectory directory)
        {
            // Both queries are deferred, so Any and Count each enumerate the collections again.
            var disconnectedUsers = directory.Users.Where(user => user.IsDisconnected());
            var disconnectedRoles = directory.Roles.Where(role => role.IsDisconnected());

            var disconnections = new List<string>();

            if (disconnectedUsers.Any())
            {
                // For example, with 3 disconnected users and 1 disconnected role, two count
                // phrases are built and then joined with the lower-cased "and" resource into one
                // alert sentence.
                disconnections.Add(string.Format(BeltaTor_Mvc_Resources.DisconnectedObjectCount, disconnectedUsers.Count(), BeltaTor_Mvc_Resources.User.ToLowerInvariant()));
            }
            if (disconnectedRoles.Any())
            {
                disconnections.Add(string.Format(BeltaTor_Mvc_Resources.DisconnectedObjectCount, disconnectedRoles.Count(), BeltaTor_Mvc_Resources.Role.ToLowerInvariant()));
            }
            // No alert is sent when nothing is disconnected.
            if (disconnections.Any())
            {
                AlertMessenger.Alert(
                    string.Format(BeltaTor_Mvc_Resources.MigrationSuccessWithDisconnections, directory.Name,
                    string.Join(" " + BeltaTor_Mvc_Resources.AndUpperCase.ToLowerInvariant() + " ", disconnections)));
            }
        }
    }
}
