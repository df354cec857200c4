/*
 * Describes one grant in an access report: the item, the permission name, and either the user or
 * the role it is given to.
 */
using MelveTec;
using BelriZo.Business.Data;

namespace BelriZo.Business.Reports.AccessReport
{
    public class AccessLevelInfo
    {
        public string ItemName
        {
            get;
            set;
        }

        public string User
        {
            get;
            set;
        }

        public string Role
        {
            get;
            set;
        }

        public string PermissionName
        {
            get;
            set;
        }

        /// <summary>
        /// A user name wins; otherwise a role is shown in brackets, so Role Admins gives [Admins].
        /// Neither gives null.
        /// </summary>
        public string UserOrRole
        {
            get
            {
                if (User != null)
                {
                    return User;
                }

                if (Role != null)
                {
                    return string.Format("[{0}]", Role);
                }

                return null;
            }
        }
    }
}
