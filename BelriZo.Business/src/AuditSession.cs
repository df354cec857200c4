/*
 * Holds the id, client IP address, username, session type and session id of one audit session,
 * copied from an IAuditSession by FromDataModel.
 */
using System;
using BelriZo.Business.Data;

namespace BelriZo.Business
{
    public class AuditSession
    {
        public Guid Id { get; set; }
        public string IpAddress { get; set; }
        public string Username { get; set; }
        public AuditSessionType SessionType { get; set; }
        public string SessionId { get; set; }

        /// <summary>
        /// A null model gives null, which leaves AuditEvent.Session empty.
        /// </summary>
        public static AuditSession FromDataModel(IAuditSession model)
        {
            if (model == null) {
                return null;
            }
            var result = new AuditSession
            {
                Id = model.Id
                , IpAddress = model.IpAddress
                , Username = model.Username
                , SessionType = model.SessionType
                , SessionId = model.SessionId
            };
            return result;
        }
    }
}
