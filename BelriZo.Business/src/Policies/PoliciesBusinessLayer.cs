/*
 * Reads, creates and updates user policies and reads a policy's IP filter entries, with each
 * public method handing its private Do counterpart to a BusinessWrapper as a lambda. Create and
 * update run the same checks on the IP filtering entries first: each range must be valid, must not
 * intersect any other entry, and must not deny the loopback address. Only after every entry passes
 * do they open a DataScope, copy the policy onto a repository object, flush it and record an audit
 * success. The read methods open a DataScope and load one IUserPolicy by id.
 */
namespace BelriZo.Business.Policies
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;

    using MelveTec;

    using BelriZo.Business.Data;
    using BelriZo.Localization;

    public class PoliciesBusinessLayer : IPoliciesBusinessLayer
    {
        /// <summary>
        /// A null audit service fails here with ArgumentNullException rather than later at the
        /// first audit call.
        /// </summary>
        public PoliciesBusinessLayer(IAuditService auditService)
        {
            this.AuditService = auditService ?? throw new ArgumentNullException(nameof(auditService));
            this.BusinessWrapper = new BusinessWrapper();
        }

        private IAuditService AuditService { get; }

        private BusinessWrapper BusinessWrapper { get; }

        public BelriZoUserPolicy ReadPolicy(IBelriZoOperationContext dataContext, Guid id)
        {
            // DoBusinessWork receives the call as a lambda, so the private method runs inside the
            // wrapper and any value it returns comes back through the wrapper.
            return this.BusinessWrapper.DoBusinessWork(() => this.DoReadPolicy(dataContext, id));
        }

        public void CreatePolicy(IBelriZoOperationContext dataContext, BelriZoUserPolicy belriZoUserPolicy)
        {
            this.BusinessWrapper.DoBusinessWork(() => this.DoCreatePolicy(dataContext, belriZoUserPolicy));
        }

        public void UpdatePolicy(IBelriZoOperationContext dataContext, BelriZoUserPolicy belriZoUserPolicy)
        {
            this.BusinessWrapper.DoBusinessWork(() => this.DoUpdatePolicy(dataContext, belriZoUserPolicy));
        }

        public IEnumerable<IpFilterPolicy> ReadIpFilterPolicies(IBelriZoOperationContext dataContext, Guid userPolicyId)
        {
            return this.BusinessWrapper.DoBusinessWork(() => this.DoReadIpFilterPolicies(dataContext, userPolicyId));
        }

        private BelriZoUserPolicy DoReadPolicy(IBelriZoOperationContext dataContext, Guid id)
        {
            using (DataScope dataScope = new DataScope())
            {
                IUserPolicy owner = dataScope.Repository.Single<IUserPolicy>(id);
                // The data model is converted while the DataScope is still open, before it is
                // disposed.
                return BelriZoUserPolicy.FromDataModel(owner);
            }
        }

        private void DoCreatePolicy(IBelriZoOperationContext dataContext, BelriZoUserPolicy belriZoUserPolicy)
        {
            if (belriZoUserPolicy == null)
            {
                throw new BLFaultExceptionInvalidArgument(nameof(belriZoUserPolicy));
            }

            // With no entries, the checks are skipped and the policy is saved directly.
            if (belriZoUserPolicy.IpFilteringPolicies.Any())
            {
                string localhostIp;
                foreach (var ipEntry in belriZoUserPolicy.IpFilteringPolicies)
                {
                    // Validity is checked before overlap, so an entry that is both malformed and
                    // overlapping reports the invalid-entries fault.
                    if (!IpAddressInputHelper.IsInputValid(ipEntry.IpRange))
                    {
                        throw new BLFaultException(BelriZo_Website_Resources.ClientIPContainsInvalidEntries);
                    }

                    // Every entry is compared with every other one, so a clash between A and B
                    // fails on whichever of the two is checked first. Entries are told apart by
                    // reference, so only an entry and itself are never compared with each other.
                    if (belriZoUserPolicy.IpFilteringPolicies.Any(
                        otherEntry => !ReferenceEquals(otherEntry, ipEntry)
                          && IpAddressInputHelper.DoInputsIntersect(ipEntry.IpRange, otherEntry.IpRange)))
                    {
                        throw new BLFaultException(BelriZo_Website_Resources.ClientIPOverlapsOtherPolicies);
                    }

                    localhostIp = IPAddress.Loopback.ToString();
                    if (IpAddressInputHelper.DoInputsIntersect(ipEntry.IpRange, localhostIp) &&
                        ipEntry.Action == IpFilteringAction.Deny)
                    {
                        throw new BLFaultException(BelriZo_Website_Resources.DenyAccessToLoopbackIpNotPermitted);
                    }
                }
            }

            // Storage is opened only once every entry has passed, so a rejected policy writes
            // nothing.
            using (DataScope dataScope = new DataScope())
            {
                IUserPolicy owner = dataScope.Repository.New<IUserPolicy>();
                belriZoUserPolicy.CopyToModel(owner);
                dataScope.Repository.CreateAndFlush(owner);
                // The audit success is recorded after CreateAndFlush, so it is written only if the
                // flush returns without throwing.
                AuditService.Success(dataContext.ToDataContext(), AuditEventBase.PolicyCreated, new AuditObjects(userPolicy: owner));
            }
        }

        private void DoUpdatePolicy(IBelriZoOperationContext dataContext, BelriZoUserPolicy belriZoUserPolicy)
        {
            if (belriZoUserPolicy == null)
            {
                throw new BLFaultExceptionInvalidArgument(nameof(belriZoUserPolicy));
            }

            // These checks repeat the ones in DoCreatePolicy, so any change to one set should also
            // be made to the other.
            if (belriZoUserPolicy.IpFilteringPolicies.Any())
            {
                string localhostIp;
                foreach (var ipEntry in belriZoUserPolicy.IpFilteringPolicies)
                {
                    if (!IpAddressInputHelper.IsInputValid(ipEntry.IpRange))
                    {
                        throw new BLFaultException(BelriZo_Website_Resources.ClientIPContainsInvalidEntries);
                    }

                    // As in DoCreatePolicy, every entry is compared with every other one; with
                    // three entries that is six intersection checks if none clash.
                    if (belriZoUserPolicy.IpFilteringPolicies.Any(
                        otherEntry => !ReferenceEquals(otherEntry, ipEntry)
                          && IpAddressInputHelper.DoInputsIntersect(ipEntry.IpRange, otherEntry.IpRange)))
                    {
                        throw new BLFaultException(BelriZo_Website_Resources.ClientIPOverlapsOtherPolicies);
                    }

                    localhostIp = IPAddress.Loopback.ToString();
                    if (IpAddressInputHelper.DoInputsIntersect(ipEntry.IpRange, localhostIp) &&
                        ipEntry.Action == IpFilteringAction.Deny)
                    {
                        throw new BLFaultException(BelriZo_Website_Resources.DenyAccessToLoopbackIpNotPermitted);
                    }
                }
            }

            using (DataScope dataScope = new DataScope())
            {
                // The stored policy is loaded by the Id on the incoming object, and CopyToModel
                // then overwrites it with the incoming values.
                IUserPolicy owner = dataScope.Repository.Single<IUserPolicy>(belriZoUserPolicy.Id);
                belriZoUserPolicy.CopyToModel(owner);
                dataScope.Repository.SaveAndFlush(owner);
                // Like creation, the update is audited only after SaveAndFlush returns.
                AuditService.Success(dataContext.ToDataContext(), AuditEventBase.PolicyUpdated, new AuditObjects(userPolicy: owner));
            }
        }

        private IEnumerable<IpFilterPolicy> DoReadIpFilterPolicies(IBelriZoOperationContext dataContext, Guid userPolicyId)
        {
            using (DataScope dataScope = new DataScope())
            {
                IUserPolicy policy = dataScope.Repository.Single<IUserPolicy>(userPolicyId);
                // ToList runs the projection while the DataScope is open; returning the lazy
                // Select would enumerate the entries only after the scope had been disposed.
                return policy.IpFilteringPolicies.Select(IpFilterPolicy.FromDataModel).ToList();
            }
        }
    }
}
