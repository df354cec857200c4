using System.Collections.Generic;
using System.Linq;
using BeltaTor.DirectoryServices;
using BeltaTor.Mvc.Models.Directory;
using MelveTec;

namespace BelriZo.Website.Models
{
    /// <summary>
    /// Exact same fields as VMDirectory_UserGridEntry, but we specifically *don't* want
    /// to perform strict validation here since we're proxying all users from the directory,
    /// not just ones we've created in our database.
    /// </summary>
    public class VMDirectory_AllUserGridEntry : VMDirectory_UserGridEntry
    {
        /// <summary>
        /// Entries start selectable; FromModel then clears the flag for users who are already
        /// known.
        /// </summary>
        public VMDirectory_AllUserGridEntry()
        {
            Selectable = true;
        }

        private static VMDirectory_AllUserGridEntry FromModel(DirectoryUser user)
        {
            return new VMDirectory_AllUserGridEntry
                {
                    UniqueDirectoryId = user.UniqueDirectoryId,
                    DisplayName = user.DisplayName,
                    UserName = user.UserName
                };
        }

        /// <summary>
        /// In this version, we're going to mark as unselectable any user that already belongs to BelriZo.
        /// </summary>
        public static IEnumerable<VMDirectory_AllUserGridEntry> FromModel(DataRepository repo, IEnumerable<DirectoryUser> users)
        {
            // ToDictionary throws if two directory users share a UniqueDirectoryId.
            var vmDictionary = users.ToDictionary(x => x.UniqueDirectoryId, FromModel);

            // Query the ids in chunks so that each query only carries a bounded number of parameters.
            const int max = 500;
            // With 1200 ids the loop runs three times, with chunks of 500, 500 and 200 ids.
            for (int i = 0; i < vmDictionary.Count; i += max)
            {
                var list = vmDictionary.Keys.Skip(i).Take(max).ToList();

                // Users that already have an account cannot be selected again for import.
                repo.Linq<BeltaTor.Model.IUser>()
                    .Where(u => list.Contains(u.Info.UniqueDirectoryId))
                    .Select(u => u.Info.UniqueDirectoryId).ToList()
                    .ForEach(uid =>
                        {
                            vmDictionary[uid].Selectable = false;
                        });

                // Users with a pending reset record are blocked in the same way as existing users.
                repo.Linq<Business.Data.IResetUser>()
                    .Where(u => list.Contains(u.Info.UniqueDirectoryId))
                    .Select(u => u.Info.UniqueDirectoryId).ToList()
                    .ForEach(uid =>
                    {
                        vmDictionary[uid].Selectable = false; ;
                    });
            }

            // The values come back in no guaranteed order, since Dictionary does not preserve
            // insertion order.
            return vmDictionary.Values;
        }
    }
}
