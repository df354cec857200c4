/*
 * Builds grid rows for directory groups, keyed by unique directory id. A row is marked not
 * selectable when a role with the same id already exists in the repository. The public FromModel
 * maps each group through the private overload, then checks the ids against stored roles in
 * batches.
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

    public class VMDirectory_GroupGridEntry
    {
        public VMDirectory_GroupGridEntry() {
            this.Selectable = true;
        }

        [System.ComponentModel.ReadOnly(true)]
        public bool Selectable { get; set; }
        public bool Selected { get; set; }
        public string Name { get; set; }
        public string UniqueDirectoryId { get; set; }

        private static VMDirectory_GroupGridEntry FromModel(DirectoryGroup group)
        {
            return new VMDirectory_GroupGridEntry()
            {
                UniqueDirectoryId = group.UniqueDirectoryId,
                Name = group.Name,
            };
        }

        public static IEnumerable<VMDirectory_GroupGridEntry> FromModel(DataRepository repo, IEnumerable<DirectoryGroup> groups)
        {
            // ToDictionary throws if two groups share a UniqueDirectoryId or if an id is null.
            var vmDictionary = groups.ToDictionary(x => x.UniqueDirectoryId, FromModel);

            // Steps through the keys 500 at a time, so each Contains list holds at most 500 ids.
            // For example, 1200 groups make three queries covering 0–499, 500–999 and 1000–1199.
            for (int i = 0; i < vmDictionary.Count; i += 500)
            {
                var ids = vmDictionary.Keys.Skip(i).Take(500).ToList();
                var existingIds = repo.Linq<IRole>().Where(role => ids.Contains(role.UniqueDirectoryId))
                    .Select(r => r.UniqueDirectoryId).ToList();

                // Each returned id was taken from this batch's keys, so the indexer finds its
                // entry.
                existingIds.ForEach(uid => vmDictionary[uid].Selectable = false);
            }

            return vmDictionary.Values;

        }
    }
}
