using BelriZo.Business.Data;
using System;
using System.Collections.Generic;
namespace BelriZo.Business.Policies
{
    /// <summary>
    /// Provides methods for managing user policies and IP filter policies.
    /// </summary>
    public interface IPoliciesBusinessLayer
    {
        /// <summary>
        /// Reads a user policy by its unique identifier.
        /// </summary>
        BelriZoUserPolicy ReadPolicy(IBelriZoOperationContext dataContext, Guid id);
        /// <summary>
        /// Creates a new user policy.
        /// </summary>
        void CreatePolicy(IBelriZoOperationContext dataContext, BelriZoUserPolicy belriZoUserPolicy);
        /// <summary>
        /// Updates an existing user policy.
        /// </summary>
        void UpdatePolicy(IBelriZoOperationContext dataContext, BelriZoUserPolicy belriZoUserPolicy);
        /// <summary>
        /// Reads IP filter policies associated with a user policy.
        /// </summary>
        IEnumerable<IpFilterPolicy> ReadIpFilterPolicies(IBelriZoOperationContext dataContext, Guid userPolicyId);
    }
}
