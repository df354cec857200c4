/*
 * Presents the details for replaying a recorded proxy session. The constructor copies the
 * playback's id, session type and playback login.
 */
using System;
using System.ComponentModel.DataAnnotations;
using BelriZo.Business.Data;
using BelriZo.Business.SessionRecording;
using BelriZo.Localization;

namespace BelriZo.Website.Areas.Admin.Models
{
    public class VMSshPlaybackInstructions
    {
        /// <summary>
        /// Id is private, so it is kept on the instance but is neither shown nor bound along with
        /// the public properties.
        /// </summary>
        private Guid Id { get; set; }
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "RecordingSessionTypeLabel")]
        public ProxySessionType? Type { get; set; }
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "RecordingPlaybackLoginLabel")]
        public string Login { get; set; }

        public VMSshPlaybackInstructions(SshRecordedSessionPlayback playback)
        {
            Id = playback.Id;
            Type = playback.SessionType;
            Login = playback.PlaybackLogin;
        }
    }
}
