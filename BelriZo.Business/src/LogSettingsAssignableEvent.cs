/*
 * Copies an assigned audit event type into a settings row that keeps its id, group, enabled flag,
 * name and description. The row carries the model's current enabled state as a plain bool.
 */
using System;
using BelriZo.Business.Data;

namespace BelriZo.Business {
    public class LogSettingsAssignableEvent {
        public Guid Id { get; set; }
        public String Group { get; set; }
        public bool Enabled { get; set; }
        public String Name { get; set; }
        public String Description { get; set; }

        public static LogSettingsAssignableEvent FromModel(IAssignedAuditEventType model) {
            return new LogSettingsAssignableEvent {
                Id = model.Id,
                Group = model.Group,
                Enabled = model.Enabled,
                Name = model.Name,
                Description = model.Description
            };
        }
    }
}
