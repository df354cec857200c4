/*
 * Seeds the database with a nested tree of credential groups and credentials for testing. TestDb
 * reads a top group, then at each level creates child groups through createMultipleGroups, reads
 * each new group back by its id, and fills it through createMultipleCredentials before going down
 * a level. Every helper gets the same data context and business layer, so all records are written
 * through the one request context. With the defaults (1, 20, 5, 5) it makes 1 + 20 + 100 = 121
 * groups and 121 × 5 = 605 credentials.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Web.Mvc;
using BelriZo.Business;

namespace BelriZo.Website.Controllers
{
	public class TestController : BelriZoControllerBase
	{
		private static readonly Pleasant.Logging.ILog DLog = Pleasant.Logging.LogManager.GetLogger("Diagnostics");
		private IBelriZoBusinessLayer _bl;

		public TestController(IBelriZoBusinessLayer bl)
		{
			_bl = bl;
		}

		#region test record creation funcs

		/// <summary>
		/// Names the child as parent name + prefix + two-digit index, so parent "A" with "-group-"
		/// and i = 7 gives "A-group-07"; an index of 100 or more prints all its digits.
		/// </summary>
		private Guid createGroup(CredentialGroup parent, BelriZoDataContext context, IBelriZoBusinessLayer _bl, string prefix, int i)
		{
            var newGroup = new BelriZo.Business.CredentialGroup
            {
                Name = parent.Name + prefix + i.ToString("00"),
                ParentId = parent.Id,
                Created = DateTimeOffset.Now,
                Modified = DateTimeOffset.Now
            };

			var groupId = _bl.CreateCredentialGroup(context, newGroup);

			DLog.Debug(string.Format("created credential group {0} off of group {1}", groupId, parent.Name));

			return groupId;
		}

		private List<Guid> createMultipleGroups(CredentialGroup parent, BelriZoDataContext context, IBelriZoBusinessLayer _bl, string prefix, int amount)
		{
			var guids = new List<Guid>();

			// Counts down, so indexes run from amount-1 to 0 and the ids come back in that order;
			// an amount of zero or less creates nothing and returns an empty list.
			for (int i = amount-1; i >= 0; i--)
			{
				var groupId = createGroup(parent, context, _bl, prefix, i);
				guids.Add(groupId);
			}

			return guids;
		}

        private void createCredential(CredentialGroup group, BelriZoDataContext context, IBelriZoBusinessLayer _bl, string prefix, int j)
		{
            // Name, username and password follow the pattern group name + prefix + label +
            // two-digit index, e.g. "A-cred-name03", "A-cred-userName03" and "A-cred-password03".
            var newCredentialName = group.Name + prefix + "name" + j.ToString("00");
            var newCredential = new BelriZo.Business.Credential
            {
                CredentialGroupId = group.Id,
                Name = newCredentialName,
                Username = group.Name + prefix + "userName" + j.ToString("00"),
                Password = group.Name + prefix + "password" + j.ToString("00"),
                Created = DateTimeOffset.Now,
                Modified = DateTimeOffset.Now
            };

			_bl.CreateCredential(context, newCredential);

			DLog.Debug(string.Format("Created {0} in {1}", newCredentialName, group.Name));
		}

		private void createMultipleCredentials(CredentialGroup group, BelriZoDataContext context, IBelriZoBusinessLayer _bl, string prefix, int amount)
		{
			for (int j = amount-1; j >= 0; j--)
			{
				createCredential(group, context, _bl, prefix, j);
			}
		}

		#endregion

		/// <summary>
		/// as a test this will create nested groups (with credentials and sub-groups)
		/// </summary>
		public ActionResult TestDb(int level1 = 1, int level2 = 20, int level3 = 5, int credentials = 5)
		{
			var stopwatch = new Stopwatch();
			stopwatch.Start();

			DLog.Debug("starting...");

			BelriZoDataContext dc = CurrentDataContext;
			// The group read here with a null id is the parent of every first-level group.
			CredentialGroup rootGroup = _bl.ReadCredentialGroup(dc, null, 0);

			List<Guid> level1Groups = createMultipleGroups(rootGroup, dc, _bl, "-group-", level1);

			// Each new id is read back into a full CredentialGroup because the helpers need the
			// group's Name and Id to build its children.
			List<CredentialGroup> level1Test = level1Groups.Select(z => _bl.ReadCredentialGroup(dc, z, 0)).ToList();

			foreach (var level1Group in level1Test)
			{
				createMultipleCredentials(level1Group, dc, _bl, "-cred-", credentials);

                List<Guid> level2Groups = createMultipleGroups(level1Group, dc, _bl, "-group-", level2);

                List<CredentialGroup> level2Test = level2Groups.Select(z2 => _bl.ReadCredentialGroup(dc, z2, 0)).ToList();

				foreach (var level2Group in level2Test)
				{
                    createMultipleCredentials(level2Group, dc, _bl, "-cred-", credentials);

                    List<Guid> level3Groups = createMultipleGroups(level2Group, dc, _bl, "-group-", level3);

                    List<CredentialGroup> level3Test = level3Groups.Select(z3 => _bl.ReadCredentialGroup(dc, z3, 0)).ToList();

                    foreach (var level3group in level3Test)
                    {
                        createMultipleCredentials(level3group, dc, _bl, "-cred-", credentials);
                    }
				}

				DLog.Debug(string.Format("The whole process took... {0}", stopwatch.ElapsedMilliseconds));
				stopwatch.Stop();
			}

			return Json("success", JsonRequestBehavior.AllowGet);
		}
	}
}
