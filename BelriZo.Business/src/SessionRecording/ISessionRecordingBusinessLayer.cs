using System;
using System.Collections.Generic;
using BelriZo.Business.Data;

namespace BelriZo.Business.SessionRecording
{
    /// <summary>
    /// Recording lifecycle. OpenSession returns an id, RecordData appends buffers under that id,
    /// and CloseSession finalises the recording. Data should only be recorded between open and
    /// close on the same id.
    /// </summary>
    public interface ISessionRecordingBusinessLayer
    {
        /// <summary>
        /// Opens a recorded session stream for recording into. Returns its id.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="type"></param>
        /// <param name="credentialId"></param>
        /// <returns></returns>
        Guid OpenSession(BelriZoDataContext dataContext, ProxySessionType type, Guid credentialId);

        /// <summary>
        /// Record data in the specified active recording session.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="sessionRecordId"></param>
        /// <param name="buffer"></param>
        void RecordData(BelriZoDataContext dataContext, Guid sessionRecordId, byte[] buffer);

        /// <summary>
        /// Finalizes and closes the recording session, along with any additional data created.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="sessionRecordId"></param>
        void CloseSession(BelriZoDataContext dataContext, Guid sessionRecordId);

        /// <summary>
        /// Get the IRecordedSessionStream associated with this recorded session id. Caller is responsible for
        /// disposing underlying session stream.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="sessionRecordId"></param>
        /// <returns></returns>
        IRecordedSessionStream GetRecordedSessionStream(BelriZoDataContext dataContext, Guid sessionRecordId);

        /// <summary>
        /// Plays back the session on the server.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="sessionRecordId"></param>
        /// <returns></returns>
        IRecordedSessionPlayback PlayBackSession(BelriZoDataContext dataContext, Guid sessionRecordId);

        /// <summary>
        /// Fetches the stored details of one recorded session by id. Unlike
        /// GetRecordedSessionStream, this member hands no stream to the caller, so there is nothing
        /// here for the caller to dispose.
        /// </summary>
        RecordedSessionDetails GetRecordedSessionDetails(BelriZoDataContext dataContext, Guid sessionRecordId);

        /// <summary>
        /// Read recorded session information.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <returns></returns>
        List<RecordedSessionDisplay> ReadRecordedSessionInfo(BelriZoDataContext dataContext);
        /// <summary>
        /// Read recorded session information for a given credential.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="credentialObjId">Credential id to filter for.</param>
        /// <returns></returns>
        List<RecordedSessionDisplay> ReadRecordedSessionInfo(BelriZoDataContext dataContext, Guid credentialObjId);
    }
}
