/*
 * Holds one audit event type's settings and its message-building delegate. FromDataModel copies
 * every property from an IAssignedAuditEventType model and returns null when given a null model.
 */
using System;
using System.Xml.XPath;
using BelriZo.Business.Data;

namespace BelriZo.Business
{
    public class AssignedAuditEventType
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public ItemType ItemType { get; set; }
        public string Group { get; set; }
        public bool Enabled { get; set; }
        /// <summary>
        /// Assignment copies the model's delegate reference, so invoking GetMessage runs the
        /// model's own message code on the given AuditArguments.
        /// </summary>
        public Func<AuditArguments, string> GetMessage { get; set; }
        public bool Unused { get; set; }

        public static AssignedAuditEventType FromDataModel(IAssignedAuditEventType model)
        {
            if (model == null) return null;
            return new AssignedAuditEventType
                {
                    Id = model.Id,
                    Name = model.Name,
                    Description = model.Description,
                    ItemType = model.ItemType,
                    Group = model.Group,
                    Enabled = model.Enabled,
                    GetMessage = model.GetMessage,
                    Unused = model.Unused
                };
        }
    }
}
