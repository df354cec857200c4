/*
 * Copies an assigned audit event type into a row with only id, name and description. Unlike
 * LogSettingsAssignableEvent, it drops the group and the enabled flag.
 */
using System;
using BelriZo.Business.Data;

namespace BelriZo.Business {
    public class LogSettingsFixedEvent {
        public Guid Id { get; set; }
        public String Name { get; set; }
        public String Description { get; set; }

        public static LogSettingsFixedEvent FromModel(IAssignedAuditEventType model) {
            return new LogSettingsFixedEvent {
                Id = model.Id,
                Name = model.Name,
                Description = model.Description
            };
        }
    }
}
