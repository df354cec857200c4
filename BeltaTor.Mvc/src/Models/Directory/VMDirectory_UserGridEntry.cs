/*
 * Builds grid rows for directory users, keyed by unique directory id. A row is disabled when a
 * stored user already holds that id in its Info. The public FromModel maps each user through the
 * private overload, then looks up existing users in batches and clears Selectable on the matches.
 */
namespace BeltaTor.Mvc.Models.Directory
{
    using MelveTec;
    using BeltaTor.DirectoryServices;
    using BeltaTor.Model;
    using BeltaTor.Mvc.Localization;
    using Pleasant.Web.Mvc.ViewModel;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;

    public class VMDirectory_UserGridEntry
    {
        public VMDirectory_UserGridEntry() { 
            this.Selectable = true;
        }

        [System.ComponentModel.ReadOnly(true)]
        public bool Selectable { get; set; }
        public bool Selected { get; set; }
        public string DisplayName { get; set; }
        public string UserName { get; set; }
        public string UniqueDirectoryId { get; set; }

        private static VMDirectory_UserGridEntry FromModel(DirectoryUser user)
        {
            return new VMDirectory_UserGridEntry()
            {
                UniqueDirectoryId = user.UniqueDirectoryId,
                DisplayName = user.DisplayName,
                UserName = user.UserName
            };
        }

        public static IEnumerable<VMDirectory_UserGridEntry> FromModel(DataRepository repo, IEnumerable<DirectoryUser> users)
        {
            // Duplicate or null UniqueDirectoryId values among the users make ToDictionary throw.
            var vmDictionary = users.ToDictionary(x => x.UniqueDirectoryId, FromModel);

            // The repository is queried 500 ids at a time. For example, 501 users make two
            // queries, the second with a single id.
            for (int i = 0; i < vmDictionary.Count; i += 500)
            {
                var ids = vmDictionary.Keys.Skip(i).Take(500).ToList();
                // Matches on the nested Info.UniqueDirectoryId of each stored user.
                var existingIds = repo.Linq<IUser>().Where(u => ids.Contains(u.Info.UniqueDirectoryId))
                    .Select(u => u.Info.UniqueDirectoryId).ToList();

                existingIds.ForEach(uid => vmDictionary[uid].Selectable = false);
            }

            return vmDictionary.Values;
        }
    }
}
