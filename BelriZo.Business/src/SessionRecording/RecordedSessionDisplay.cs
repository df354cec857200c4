/*
 * Holds the recorded-session fields shown on screen, with Display attributes that look up each
 * label by key in the BelriZo_Website_Resources class. FromDataModel copies them from an
 * IProxySessionRecord; unlike RecordedSessionDetails it needs no user and carries no credential or
 * data length.
 */
using System;
using System.ComponentModel.DataAnnotations;
using BelriZo.Business.Data;
using BelriZo.Localization;

namespace BelriZo.Business.SessionRecording
{
    public class RecordedSessionDisplay
    {
        public Guid Id { get; set; }
     
        /// <summary>
        /// Name is a resource key, not literal text; the label is read from the resource type when
        /// it is displayed.
        /// </summary>
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "RecordingStartLabel")]
        public DateTimeOffset? TimeStarted { get; set; }
        
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "RecordingEndLabel")]
        public DateTimeOffset? TimeEnded { get; set; }
        
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "RecordingSessionTypeLabel")]
        public ProxySessionType? Type { get; set; }
        
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "User")]
        public string Username { get; set; }
        
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "RecordingEntryNameLabel")]
        public string CredentialName { get; set; }

        public static RecordedSessionDisplay FromDataModel(IProxySessionRecord model)
        {
            // Null input returns null, so callers mapping a list of records may get null items.
            if (model == null) return null;

            var recording = new RecordedSessionDisplay()
                                {
                                    Id = model.Id,
                                    TimeStarted = model.TimeStarted,
                                    TimeEnded = model.TimeEnded,
                                    Type = model.Type,
                                    Username = model.Username,
                                    CredentialName = model.CredentialName
                                };
            return recording;
        }
    }
}
