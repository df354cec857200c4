/*
 * Describes an SSH recording for playback by a given user. PlaybackLogin joins the user name, the
 * word playback and the record Id with colons, for example admin:playback:<Id>.
 */
using System;
using BelriZo.Business.Data;

namespace BelriZo.Business.SessionRecording
{
    public class SshRecordedSessionPlayback : IRecordedSessionPlayback
    {
        public Guid Id
        {
            get; private set;
        }

        public ProxySessionType SessionType { get; private set; }

        public string PlaybackLogin { get; private set; }


        public static SshRecordedSessionPlayback FromDataModel(IProxySessionRecord model, IUser user)
        {
            return new SshRecordedSessionPlayback
            {
                Id = model.Id,
                SessionType = ProxySessionType.SSH,
                PlaybackLogin = String.Format("{0}:{1}:{2}", user.UserName, "playback", model.Id)
            };
        }
    }
}
