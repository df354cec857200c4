/*
 * Builds a role report: every role in the repository, ordered by name, with its direct and
 * inherited users. Each user is given as a directory-qualified name plus a display name, and the
 * public entry point runs the work through BusinessWrapper.DoBusinessWork.
 */
using System.Linq;
using BelriZo.Business.Data;
using MelveTec;
using BeltaTor.Model;
using IRole = BelriZo.Business.Data.IRole;
using IUser = BelriZo.Business.Data.IUser;

namespace BelriZo.Business.Reports.RoleReport
{
    public class RoleReportBusinessLayer : IRoleReportBusinessLayer
    {
        private readonly BusinessWrapper _businessWrapper;

        public RoleReportBusinessLayer()
        {
            _businessWrapper = new BusinessWrapper();
        }

        public RoleReportInfo GetRoleReportInfo(BelriZoDataContext context)
        {
            return _businessWrapper.DoBusinessWork(() => DoGetRoleReportInfo(context), true);
        }

        private RoleReportInfo DoGetRoleReportInfo(BelriZoDataContext context)
        {
            using (var scope = new DataScope())
            {
                var result = new RoleReportInfo();
                result.Roles = new System.Collections.Generic.List<RoleReportEntry>();
                // Each role's users are read inside the same DataScope, so all navigation and
                // GetInheritedUsers calls finish before the scope is disposed.
                foreach (var role in scope.Repository.Linq<IRole>().OrderBy(m => m.Name))
                {
                    var roleEntry = new RoleReportEntry();
                    roleEntry.RoleName = role.Name;
                    // Users are sorted by UserName, not by the DirectoryQualifiedName or
                    // DisplayName that end up in the entry.
                    roleEntry.DirectUsers = role.DirectUsers.OrderBy((m) => m.UserName).Select((m) => new RoleReportUser(m.DirectoryQualifiedName(), m.DisplayName)).ToList();
                    roleEntry.InheritedUsers = role.GetInheritedUsers<IUser>().OrderBy((m) => m.UserName).Select((m) => new RoleReportUser(m.DirectoryQualifiedName(), m.DisplayName)).ToList();

                    result.Roles.Add(roleEntry);
                }
                return result;
            }
        }
    }
}
