/*
 * Represents one credential object in the access-report tree and computes what applies to it
 * through inheritance. Parent is set only through AddChild, and AddAccessLevel records each access
 * row's permission set along with its user or role entry. The Effective properties then climb the
 * Parent chain, collecting entries until they reach a node with blocked inheritance or the root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelriZo.Business.Data;

namespace BelriZo.Business.Reports.AccessReport
{
    public class ReportNode
    {
        public ReportNode Parent
        {
            get;
            private set;
        }

        public IList<ReportNode> Children
        {
            get;
            private set;
        }

        public IList<PermissionSet> PermissionSets
        {
            get;
            set;
        }

        public Guid Id
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public bool IsCredentialGroup
        {
            get;
            set;
        }

        public IList<AccessLevelInfo> AccessLevelInfo
        {
            get;
            private set;
        }

        public bool InheritanceBlocked
        {
            get;
            set;
        }

        public ReportNode()
        {
            this.PermissionSets = new List<PermissionSet>();
            this.Children = new List<ReportNode>();
            this.AccessLevelInfo = new List<AccessLevelInfo>();
        }

        public ReportNode(ICredentialObject credentialObject) : this()
        {
            Id = credentialObject.Id;
            Name = credentialObject.Name;
            InheritanceBlocked = credentialObject.PermissionInheritanceBlocked;
            IsCredentialGroup = credentialObject.Self is ICredentialGroup;
        }

        /// <summary>
        /// Own sets come first, then the parent's effective sets. Example: C has none, its group G
        /// has Read and the root has Admin, so C yields Read then Admin. If G has inheritance
        /// blocked, C yields only Read.
        /// </summary>
        public IEnumerable<PermissionSet> EffectivePermissionSets
        {
            get
            {
                if (this.InheritanceBlocked)
                {
                    return this.PermissionSets;
                }

                if (this.Parent == null)
                {
                    return this.PermissionSets;
                }

                // Concat is lazy, so the chain is walked again on each enumeration and reflects
                // later changes.
                return this.PermissionSets.Concat(this.Parent.EffectivePermissionSets);
            }
        }

        public bool HasEffectivePermissions
        {
            get
            {
                return this.EffectivePermissionSets.Any();
            }
        }

        public bool HasPermissions
        {
            get
            {
                return this.PermissionSets.Any();
            }
        }

        /// <summary>
        /// Returns None when nothing applies along the chain; otherwise PermissionSet.MakeName
        /// combines the collected sets.
        /// </summary>
        public string EffectivePermissionName
        {
            get
            {
                if (!this.HasEffectivePermissions)
                {
                    return "None";
                }

                return PermissionSet.MakeName(this.EffectivePermissionSets);
            }
        }

        /// <summary>
        /// Follows the same inheritance rule as EffectivePermissionSets, giving the user and role
        /// entries behind the effective permissions.
        /// </summary>
        public IEnumerable<AccessLevelInfo> EffectiveAccessLevelInfo
        {
            get
            {
                if (this.InheritanceBlocked)
                {
                    return this.AccessLevelInfo;
                }

                if (this.Parent == null)
                {
                    return this.AccessLevelInfo;
                }

                return this.AccessLevelInfo.Concat(this.Parent.EffectiveAccessLevelInfo);
            }
        }

        public void AddChild(ReportNode reportNode)
        {
            Children.Add(reportNode);
            reportNode.Parent = this;
        }

        /// <summary>
        /// A row with neither a user nor a role adds no info entry, yet its permission set is still
        /// recorded, so PermissionSets and AccessLevelInfo can differ in count.
        /// </summary>
        public void AddAccessLevel(IAccessRow accessRow)
        {
            if (accessRow.User != null)
            {
                AccessLevelInfo.Add(new AccessLevelInfo() { ItemName = Name, PermissionName = accessRow.PermissionSet.Name, User = accessRow.User.UserName });
            }
            else if (accessRow.Role != null)
            {
                AccessLevelInfo.Add(new AccessLevelInfo() { ItemName = Name, PermissionName = accessRow.PermissionSet.Name, Role = accessRow.Role.Name });
            }

            PermissionSets.Add(PermissionSet.FromDataModel(accessRow.PermissionSet));
        }
    }
}
