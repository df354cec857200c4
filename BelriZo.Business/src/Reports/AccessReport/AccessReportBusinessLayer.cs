/*
 * Produces access-report trees for a single user or a single role by loading the matching access
 * rows from the repository and handing them to ReportBuilder. The public Get methods run the work
 * through BusinessWrapper. Each query opens its own DataScope and eager-loads each row's
 * credential object before building.
 */
using System;
using System.Linq;
using MelveTec;
using NHibernate.Linq;
using BelriZo.Business.Data;
using Pleasant.Extensions;
using BeltaTor.Model;

namespace BelriZo.Business.Reports.AccessReport
{
    public class AccessReportBusinessLayer : IAccessReportBusinessLayer
    {
        private BusinessWrapper _businessWrapper;
        private ReportBuilder _reportBuilder;

        public AccessReportBusinessLayer()
        {
            _businessWrapper = new BusinessWrapper();
            _reportBuilder = new ReportBuilder();
        }

        public ReportNode GetAccessTreeForUser(BelriZoDataContext dataContext, Guid userId)
        {
            return _businessWrapper.DoBusinessWork(() => DoGetAccessTreeForUser(dataContext, userId), true);
        }

        public ReportNode GetAccessTreeForRole(BelriZoDataContext dataContext, Guid roleId)
        {
            return _businessWrapper.DoBusinessWork(() => DoGetAccessTreeForRole(dataContext, roleId), true);
        }

        /// <summary>
        /// Throws BLFaultExceptionInvalidArgument for an unknown id. Rows match when they are
        /// granted to the user directly or to any of the user's effective roles, so role grants
        /// appear in the user's tree.
        /// </summary>
        public ReportNode DoGetAccessTreeForUser(BelriZoDataContext dataContext, Guid userId)
        {
            using (var scope = new DataScope())
            {
                var user = scope.Repository.SingleOrDefault<Data.IUser>(userId);
                if (user == null)
                {
                    throw new BLFaultExceptionInvalidArgument("Cannot find the requested user.");
                }

                var roles = user.GetEffectiveRoles<Data.IRole>().Select(r => r.Id).ToList();
                var accessRows = scope.Repository.Linq<IAccessRow>().Where(a => (a.User != null && a.User.Id == userId) || (a.Role != null && roles.Contains(a.Role.Id))).Fetch(a => a.CredentialObject).ToList();

                return _reportBuilder.Build(accessRows);
            }
        }

        private ReportNode DoGetAccessTreeForRole(BelriZoDataContext dataContext, Guid roleId)
        {
            using (var scope = new DataScope())
            {
                var role = scope.Repository.SingleOrDefault<Data.IRole>(roleId);
                if (role == null)
                {
                    throw new BLFaultExceptionInvalidArgument("Cannot find the requested role.");
                }

                // Collects the ids produced by walking ChildRoles recursively from this role, so
                // grants held through nested child roles are reported too.
                var roles = role.SelectManyRecursiveCyclic(r => r.ChildRoles).Select(r => r.Id).ToList();
                // Only role grants are selected; rows for individual users are left out of a role
                // report.
                var accessRows = scope.Repository.Linq<IAccessRow>().Where(a => a.Role != null && roles.Contains(a.Role.Id)).Fetch(a => a.CredentialObject).ToList();

                return _reportBuilder.Build(accessRows);
            }
        }
    }
}
