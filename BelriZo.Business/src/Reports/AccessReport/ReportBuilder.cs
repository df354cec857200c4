/*
 * Turns a flat list of access rows into a tree of report nodes rooted at the root credential
 * group. A dictionary keyed by credential object id keeps one node per object. Each new node pulls
 * in its parent chain up to a node that already exists, and the root is seeded first so that this
 * climb ends there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelveTec;
using BelriZo.Business.Data;

namespace BelriZo.Business.Reports.AccessReport
{
    public class ReportBuilder : IReportBuilder
    {
        public ReportNode Build(IList<IAccessRow> accessRows)
        {
            ICredentialGroup rootGroup = CredentialGroup.GetRootGroup();
            var rootNode = new ReportNode(rootGroup);
            var credentialObjectDictionary = new Dictionary<Guid, ReportNode> { { rootGroup.Id, rootNode } };

            foreach (var accessRow in accessRows)
            {
                var node = GetOrAddNodeFromDictionary(credentialObjectDictionary, accessRow.CredentialObject);
                node.AddAccessLevel(accessRow);
            }

            // Adds nodes for every credential object with blocked inheritance, even ones with no
            // rows, so the tree shows where inherited permissions stop.
            AddInheritanceBlockedNodes(credentialObjectDictionary);

            return rootNode;
        }

        private void AddInheritanceBlockedNodes(Dictionary<Guid, ReportNode> dictionary)
        {
            using (var scope = new DataScope())
            {
                var credentialObjects = scope.Repository.Linq<ICredentialObject>().Where(c => c.PermissionInheritanceBlocked == true);
                foreach (var credentialObject in credentialObjects)
                {
                    GetOrAddNodeFromDictionary(dictionary, credentialObject);
                }
            }
        }

        private ReportNode GetOrAddNodeFromDictionary(Dictionary<Guid, ReportNode> dictionary, ICredentialObject credentialObject)
        {
            var id = credentialObject.Id;
            ReportNode node;
            if (dictionary.ContainsKey(id))
            {
                node = dictionary[id];
            }
            else
            {
                node = new ReportNode(credentialObject);
                dictionary.Add(id, node);
                // Example: a row on credential C in group G under the root creates C, then G, then
                // finds the root. It links the root to G and G to C.
                AddParentIfNotInDicionary(dictionary, credentialObject, node);
            }

            return node;
        }

        private void AddParentIfNotInDicionary(Dictionary<Guid, ReportNode> dictionary, ICredentialObject credentialObject, ReportNode node)
        {
            ICredentialGroup parent = credentialObject.GetParent();
            var parentNode = GetOrAddNodeFromDictionary(dictionary, parent);
            parentNode.AddChild(node);
        }
    }
}
