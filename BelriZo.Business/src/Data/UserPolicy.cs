using System;
using System.Linq;
using Castle.ActiveRecord;
using MelveTec;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Per-user security policy specification
    /// </summary>
    [ActiveRecord(Lazy=true)]
    public class UserPolicy : UserPolicyBase
    {
        /// <summary>
        /// The name of the policy
        /// </summary>
        public override string Name
        {
            get { return base.Name; }
            set
            {
                // Trims non-empty names before storing; null and empty pass through unchanged.
                if (!String.IsNullOrEmpty(value)) {
                    value = value.Trim();
                }
                base.Name = value;
            }
        }

        public static IUserPolicy FindByName(string policyName)
        {
            // An empty name is rejected like a null one.
            if (String.IsNullOrEmpty(policyName)) {
                throw new ArgumentNullException("policyName");
            }
            using (var scope = new DataScope(RepoSource.Inherit<IUserPolicy>())) {
                // Matching trims and lowercases both sides, so " Admin " finds "admin"; a stored
                // null name or more than one match makes SingleOrDefault throw.
                var result = scope.Repository.Linq<IUserPolicy>().SingleOrDefault(x => x.Name.Trim().ToLowerInvariant() == policyName.Trim().ToLowerInvariant());
                return result;
            }
        }
    }
}
