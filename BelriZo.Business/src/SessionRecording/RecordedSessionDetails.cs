/*
 * Carries the details of one recorded proxy session, built from an IProxySessionRecord by
 * FromDataModel, which also converts the record's credential for the given user.
 */
using System;
using BelriZo.Business.Data;

namespace BelriZo.Business.SessionRecording
{
    public class RecordedSessionDetails 
    {
        public Guid Id { get; set; }

        public ProxySessionType? Type { get; set; }

        public Credential Credential { get; set; }
       
        public string CredentialName { get; set; }
        
        public string Username { get; set; }
        
        public long DataLength { get; set; }
        
        public DateTimeOffset? TimeEnded { get; set; }
        
        public DateTimeOffset? TimeStarted { get; set; }

        public static RecordedSessionDetails FromDataModel(IProxySessionRecord model, IUser user)
        {
            // A null record yields null rather than an empty details object.
            if (model == null) return null;

            // DataLength is not set here and keeps its default of zero; Credential is converted
            // through Credential.FromDataModel with the same user.
            var recording = new RecordedSessionDetails()
                             {
                                 Id = model.Id,
                                 TimeStarted = model.TimeStarted,
                                 TimeEnded = model.TimeEnded,
                                 Type = model.Type,
                                 Username = model.Username,
                                 CredentialName = model.CredentialName,
                                 Credential =
                                     BelriZo.Business.Credential.FromDataModel(model.Credential, user)
                             };
            return recording;
        }
    }
}
