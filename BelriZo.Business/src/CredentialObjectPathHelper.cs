/*
 * Computes a slash-terminated name path for every credential group. Groups are first read into a
 * map from parent id to child groups, with top-level groups under Guid.Empty, and the DataScope is
 * closed. PopulatePaths then walks that map from the roots, extending each parent's path with the
 * child's name. Only groups get paths; credentials are not read.
 */
using System;
using System.Collections.Generic;
using BelriZo.Business.Data;
using BelriZo.Business;
using MelveTec;

namespace BelriZo.Business
{
    public static class CredentialObjectPathHelper
    {
        public static IDictionary<Guid, string> GetFullPaths()
        {
            var idToGroupInfo = new Dictionary<Guid, List<GroupInfo>>();

            using (DataScope dataScope = new DataScope())
            {
                foreach (ICredentialGroup group in dataScope.Repository.Linq<ICredentialGroup>())
                {
                    Guid parentId = group.Parent == null ? Guid.Empty : group.Parent.Id;
                    List<GroupInfo> list;
                    if (idToGroupInfo.TryGetValue(parentId, out list))
                    {
                        list.Add(new GroupInfo(group.Id, group.Name));
                    }
                    else
                    {
                        idToGroupInfo.Add(parentId, new List<GroupInfo>() { new GroupInfo(group.Id, group.Name) });
                    }
                }
            }

            var result = new Dictionary<Guid, string>();
            // This lookup throws KeyNotFoundException if no group lacks a parent.
            PopulatePaths(idToGroupInfo, result, "", idToGroupInfo[Guid.Empty]);
            return result;
        }

        private static void PopulatePaths(Dictionary<Guid, List<GroupInfo>> children, Dictionary<Guid, string> result, string pathSoFar, List<GroupInfo> groups)
        {
            foreach (GroupInfo group in groups)
            {
                // For example, a root "Servers" gets "Servers/", and its child "Web" gets
                // "Servers/Web/".
                string path = pathSoFar + group.Name + "/";

                //add it to the result
                result.Add(group.Id, path);

                //if it has any children, recursively do the same for the children
                List<GroupInfo> childGroups;
                if (children.TryGetValue(group.Id, out childGroups))
                {
                    PopulatePaths(children, result, path, childGroups);
                }
            }
        }

        /// <summary>
        /// Holds just the id and name read from each group, so the recursive walk runs after the
        /// DataScope is disposed without going back to the group entities.
        /// </summary>
        private class GroupInfo
        {
            public Guid Id { get; set; }
            public string Name { get; set; }

            public GroupInfo(Guid id, string name)
            {
                Id = id;
                Name = name;
            }
        }
    }
}
