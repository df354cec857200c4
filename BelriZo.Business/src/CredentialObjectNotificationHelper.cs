/*
 * Builds, for every credential object, the ids of the notifications that apply to it, including
 * those inherited from ancestor groups. GetNotifications reads three things inside one DataScope:
 * notification-to-object pairs, each object's inheritance-blocked flag, and a parent-to-children
 * map of groups and credentials. PopulateNotifications then walks that tree depth-first from the
 * root groups, which are keyed under Guid.Empty. At each node it merges the parent's accumulated
 * list into the node's own list unless the node is blocked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;
using MelveTec;
using BelriZo.Business.Data;
using System.Linq.Expressions;

namespace BelriZo.Business
{
    public static class CredentialObjectNotificationHelper
    {
        private class CredObjNotificationInfo
        {
            public Guid CredObjId;
            public Guid NotificationId;
        }

        public static IDictionary<Guid, List<Guid>> GetNotifications()
        {
            using (DataScope ts = new DataScope())
            {
                //get the credential object-notification mapping
                var credObjNotifications = ts.Repository.Linq<INotification>().Select(m => new CredObjNotificationInfo() { CredObjId = m.CredentialObject.Id, NotificationId = m.Id }).ToList();
                //do some processing to get an id to list of notifications mapping
                var nmap = credObjNotifications.GroupBy(m => m.CredObjId).ToDictionary(g => g.Key, g => g.Select(m => m.NotificationId).ToList());

                // Its keys cover every credential object, so they are later used to give objects
                // with no notifications an empty entry in nmap.
                var blocked = ts.Repository.Linq<ICredentialObject>().ToDictionary(m => m.Id, m => m.PermissionInheritanceBlocked);

                //get the id-to-child mapping
                var children = new Dictionary<Guid, List<Guid>>();

                //first add the group mappings
                foreach (ICredentialGroup group in ts.Repository.Linq<ICredentialGroup>())
                {
                    // Top-level groups are filed under Guid.Empty, the key the recursive walk
                    // starts from; if no such group exists, children[Guid.Empty] throws
                    // KeyNotFoundException.
                    Guid parentId = group.Parent == null ? Guid.Empty : group.Parent.Id;
                    List<Guid> list;
                    if (children.TryGetValue(parentId, out list))
                    {
                        list.Add(group.Id);
                    }
                    else
                    {
                        children.Add(parentId, new List<Guid>() { group.Id });
                    }
                }

                //then add the credential mappings
                foreach (ICredential cred in ts.Repository.Linq<ICredential>())
                {
                    Guid parentId = cred.CredentialGroup.Id;
                    List<Guid> list;
                    if (children.TryGetValue(parentId, out list))
                    {
                        list.Add(cred.Id);
                    }
                    else
                    {
                        children.Add(parentId, new List<Guid>() { cred.Id });
                    }
                }

                //make sure we initialize all credential objects
                foreach (var credObjId in blocked.Keys.ToList().Except(nmap.Keys.ToList()))
                {
                    // Without this, the nmap[id] lookup in PopulateNotifications would throw for
                    // objects that have no notification of their own.
                    nmap.Add(credObjId, new List<Guid>());
                }

                var result = new Dictionary<Guid, List<Guid>>();
                // The walk starts with an empty inherited list, because root groups have nothing
                // above them.
                PopulateNotifications(nmap, blocked, children, result, new List<Guid>(), children[Guid.Empty]);
                return result;
            }
        }

        private static void PopulateNotifications(Dictionary<Guid, List<Guid>> nmap, Dictionary<Guid, bool> blocked, Dictionary<Guid, List<Guid>> children, Dictionary<Guid, List<Guid>> result, List<Guid> notificationsSoFar, List<Guid> credObjIds)
        {
            foreach (Guid id in credObjIds)
            {
                //get the list of notifications that are being mapped to the credential object
                var myNotifications = nmap[id];
                // A blocked object keeps only its own notifications. For example, if the parent
                // list is {A} and the child owns {B}, the child gets {B, A}, or just {B} when
                // blocked.
                if (!blocked[id])
                {
                    // This appends to the list object held in nmap, not to a copy.
                    myNotifications.AddRange(notificationsSoFar);
                }

                // Distinct keeps the first occurrence, so own notifications stay ahead of
                // inherited ones, and a duplicate reached through both paths is listed once.
                myNotifications = myNotifications.Distinct().ToList();

                //store it in the result
                result.Add(id, myNotifications);

                //if it has any children, recursively do the same for the children
                List<Guid> childIds;
                if (children.TryGetValue(id, out childIds))
                {
                    // Children receive this node's merged list, so inheritance carries down
                    // through every level until a blocked node cuts it off.
                    PopulateNotifications(nmap, blocked, children, result, myNotifications, childIds);
                }
            }
        }
    }
}
