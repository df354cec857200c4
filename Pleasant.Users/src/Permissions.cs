/*
 * Declares the built-in Administer Users permission and the list this module offers. Each getter
 * builds new instances on every read, which SimplePermission treats as equal because equality
 * compares Identifier.
 */
using System.Collections.Generic;

namespace Pleasant.Users
{
    public static class Permissions
    {
        public const string AdministerUsersIdentifier = "0B6AC5BF-885A-4190-BFE5-DB32D4F929A3";

        public static IEnumerable<IPermission> List
        {
            get
            {
                return new IPermission[]
                {
                    AdministerUsers
                };
            }
        }

        public static IPermission AdministerUsers
        {
            get
            {
                return new SimplePermission(AdministerUsersIdentifier, "Administer Users", "Allows you to configure users, passwords, and permissions.");
            }
        }
    }
}
