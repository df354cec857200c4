/*
 * Expands a combined ItemType flag value into ItemInfo entries, one for each recognised flag that
 * is set, each with a fixed name and in a fixed order. The pseudo flags never produce entries of
 * their own; they only choose the name given to CredObj or CredObjAction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BelriZo.Business.Data;

namespace BelriZo.Business.Data
{
    public static class ItemTypeHelper
    {
        public static IList<ItemInfo> GetList(this ItemType item)
        {
            var result = new List<ItemInfo>();

            // The closure appends an entry only when item contains all bits of type, and the
            // entries collect in the shared result list.
            Action<ItemType, string> addIfExists = (ItemType type, string s) => { if (item.HasFlag(type)) { result.Add(new ItemInfo(type, s)); } };

            addIfExists(ItemType.ClientConfig, "clientConfig");
            addIfExists(ItemType.ParentCredObj, "newParent");
            addIfExists(ItemType.PasswordProfile, "passwordProfile");
            addIfExists(ItemType.Role, "role");
            addIfExists(ItemType.SubRole, "subRole");
            addIfExists(ItemType.User, "user");
            addIfExists(ItemType.Notification, "notification");
            addIfExists(ItemType.UserPolicy, "userPolicy");
            addIfExists(ItemType.CredHost, "credentialHost");
            addIfExists(ItemType.ChallengePolicy, "challengePolicy");
            addIfExists(ItemType.Question, "question");
            addIfExists(ItemType.SessionRecord, "sessionRecord");
            addIfExists(ItemType.EmailTemplate, "emailTemplate");

            if (item.HasFlag(ItemType.CredObj))
            {
                // PseudoCred takes precedence over PseudoCredGroup. For example,
                // CredObj|PseudoCred|PseudoCredGroup yields "entry", and CredObj alone yields
                // "entryOrFolder".
                string prefix = item.HasFlag(ItemType.PseudoCred) ? "entry" : (item.HasFlag(ItemType.PseudoCredGroup) ? "folder" : "entryOrFolder");
                result.Add(new ItemInfo(ItemType.CredObj, prefix));
            }

            if (item.HasFlag(ItemType.CredObjAction))
            {
                // The pseudo flags are tested in order: access level, then comment trigger, then
                // notification trigger. The first match wins, and "actionObject" is used when none
                // is set.
                var name = item.HasFlag(ItemType.PseudoAccessLevel) ? "accessLevel" : item.HasFlag(ItemType.PseudoCommentTrigger) ? "commentTrigger" : item.HasFlag(ItemType.PseudoNotificationTrigger) ? "notificationTrigger" : "actionObject";
                result.Add(new ItemInfo(ItemType.CredObjAction, name));
            }

            return result;
        }
    }
}
