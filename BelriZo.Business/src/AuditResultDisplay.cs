/*
 * Flattens one audit event and its session into a display record of strings and a local time.
 * FromDataModel returns null for a null model; otherwise it reads the session, status, assigned
 * type and display message from the model.
 */
using System;
using BelriZo.Business.Data;

namespace BelriZo.Business {
	public class AuditResultDisplay {
		public Guid Id { get; set; }
		public string SessionId { get; set; }
		public DateTime LoggedAt { get; set; }
		public string Status { get; set; }
		public string Username { get; set; }
		public string EventType { get; set; }
		public string Description { get; set; }
		public string UsageComment { get; set; }

		public static AuditResultDisplay FromDataModel(IAuditEvent model) {
			if(model == null) {
				return null;
			}

			return new AuditResultDisplay {
				Id = model.Id,
				SessionId = model.Session.Id.ToString(),
				LoggedAt = model.RecordCreatedAt == null ? DateTime.MinValue : model.RecordCreatedAt.Value.LocalDateTime,
				Status = model.EventStatus.ToString(),
				Username = model.Session.Username, //May be null
				EventType = model.AssignedEventType.Name,
				Description = model.GetDisplayMessage(),
				UsageComment = model.UsageComment,
			};
		}
	}
}
