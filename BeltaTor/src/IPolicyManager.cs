/*
 * Saves and deletes user policies, and links policies to roles by id.
 */
using System;
using Pleasant.DependencyInjection;
using BeltaTor.Model;

namespace BeltaTor
{
    [Injectable(InjectableCardinality.Single)]
    public interface IPolicyManager
    {
        void Save(IUserPolicy policy);
        void Delete(IUserPolicy policy);
        /// <summary>
        /// A role gets one policy, ranked by the given priority; RemoveRolePolicy takes only the
        /// role id.
        /// </summary>
        void SetRolePolicy(Guid policyId, Guid roleId, int policyPriority);
        void RemoveRolePolicy(Guid roleId);
        void SetDefultPolicy(Guid policyId);
    }
}
