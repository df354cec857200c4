/*
 * Holds one user read from a directory, with its core fields and any extra attribute values, and
 * copies them onto an application user. CopyToUser always syncs the user name and directory id. It
 * copies display name, email, phone and extra fields only when asked, and skips null source
 * values, so missing directory data never blanks a stored field. The return value tells the caller
 * whether the target changed and may need saving.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BeltaTor.Model;
using Pleasant.Reflection;

namespace BeltaTor.DirectoryServices
{
    public class DirectoryUser : DirectoryObject
    {
        public string UserName { get; private set; }
        public string DisplayName { get; private set; }
        public string Email { get; private set; }
        public string Phone { get; private set; }
        /// <summary>
        /// Keys are property names on the user, read and written by name in CopyToUser.
        /// </summary>
        public ReadOnlyDictionary<string, string> AdditionalFields { get; private set; }

        public DirectoryUser(string uniqueDirectoryId, string userName, string displayName, string email = null, string phone = null, IEnumerable<KeyValuePair<string, string>> additionalFields = null, string distinguishedName = null)
        {
            UniqueDirectoryId = uniqueDirectoryId;
            UserName = userName;
            DisplayName = displayName;
            Email = email;
            Phone = phone;
            // A null sequence becomes an empty dictionary, so AdditionalFields is never null here;
            // ToDictionary throws if two pairs share a key.
            AdditionalFields = new ReadOnlyDictionary<string, string>((additionalFields ?? Enumerable.Empty<KeyValuePair<string, string>>()).ToDictionary(x => x.Key, x => x.Value));
            DistinguishedName = distinguishedName;
        }

        /// <summary>
        /// Returns true if at least one field was written; with equal name and id and syncFields
        /// false, the result is false.
        /// </summary>
        public bool CopyToUser(IUser user, bool syncFields)
        {
            bool changed = false;

            // User name and directory id are copied regardless of syncFields, since they tie the
            // record to its directory entry.
            if (user.UserName != UserName)
            {
                user.UserName = UserName;
                changed = true;
            }

            if (user.Info.UniqueDirectoryId != UniqueDirectoryId)
            {
                user.Info.UniqueDirectoryId = UniqueDirectoryId;
                changed = true;
            }

            if (syncFields)
            {
                if (DisplayName != null && user.DisplayName != DisplayName)
                {
                    user.DisplayName = DisplayName;
                    changed = true;
                }

                if (Email != null && user.Email != Email)
                {
                    user.SetEmail(Email, true);
                    changed = true;
                }

                if (Phone != null && user.Phone != Phone)
                {
                    user.SetPhoneNumber(Phone, true);
                    changed = true;
                }

                if (AdditionalFields != null)
                {
                    foreach (var additionalField in AdditionalFields)
                    {
                        // A null value is skipped rather than clearing the property; the current
                        // value is read as a string before comparing.
                        if (additionalField.Value != null && user.GetPropertyValue<string>(additionalField.Key) != additionalField.Value)
                        {
                            user.SetPropertyValue(additionalField.Key, additionalField.Value);
                            changed = true;
                        }
                    }
                }
            }

            return changed;
        }
    }
}
