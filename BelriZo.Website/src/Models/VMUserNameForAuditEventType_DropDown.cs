/*
 * Builds MVC select lists of the distinct usernames whose sessions recorded audit events of one
 * type or of any type in a set. Each type is queried in its own DataScope, the names are sorted,
 * and an optional label item is placed first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using BelriZo.Business.Data;
using MelveTec;

namespace BelriZo.Website.Models
{
    public class VMUserNameForAuditEventType_DropDown
    {
        public static SelectList SelectListItems(IAuditEventType auditEventType, string optionLabel = null)
        {
            return GetSelectList(GetUsernames(auditEventType), optionLabel);
        }

        public static SelectList SelectListItems(IEnumerable<IAuditEventType> auditEventTypes, string optionLabel = null)
        {
            // Runs one query per type, then Distinct merges the results. For example, if types A
            // and B both list user x, x appears once.
            return GetSelectList(auditEventTypes.SelectMany(GetUsernames).Distinct(), optionLabel);
        }

        static List<string> GetUsernames(IAuditEventType auditEventType)
        {
            // ToList runs inside the using block, so the results are in memory before the scope is
            // disposed.
            using (var scope = new DataScope())
            return scope.Repository.Linq<IAuditEvent>()
                .Where(a => a.AssignedEventType.Identifier == auditEventType.Identifier)
                .Select(a => a.Session.Username)
                .Distinct()
                .ToList();
        }

        static SelectList GetSelectList(IEnumerable<string> usernames, string optionLabel)
        {
            var items = new List<SelectListItem>(usernames.OrderBy(a => a).Select(u => new SelectListItem {Value = u, Text = u}));
            // The label item uses its text as its value too, so choosing it posts that text rather
            // than an empty value.
            if (optionLabel != null) items.Insert(0, new SelectListItem {Value = optionLabel, Text = optionLabel});
            return new SelectList(items, "Value", "Text");
        }
    }
}
