/*
 * Records proxy sessions and serves them back for review. Opening a session creates a record tied
 * to a credential and the current user, with a freshly generated AES key. Each data call appends a
 * packet stamped with its offset from the start through a RecordedSessionStream built from the
 * record and DataFolder, and closing stamps the end time. Only the user who opened a session may
 * record to it or close it. The read-side calls check the ViewRecordedSessions permission on the
 * credential before returning a stream, a playback object, details or listings. Each public method
 * runs its private counterpart through BusinessWrapper.DoBusinessWork, and each private method
 * opens its own DataScope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Pleasant.Authorization;
using Pleasant.Core;
using MelveTec;
using Pleasant.DependencyInjection;
using Pleasant.EnvironmentInfo;
using Pleasant.Extensions;
using BeltaTor.Model;
using BelriZo.Business.AccessVerification;
using BelriZo.Business.Data;
using LinqKit;
using IUser = BelriZo.Business.Data.IUser;

namespace BelriZo.Business.SessionRecording
{
    public class SessionRecordingBusinessLayer : ISessionRecordingBusinessLayer
    {
        #region Constants

        /// <summary>
        /// Format text whose {0} is the user name. It is used when the user lacks the global
        /// permission to view recordings.
        /// </summary>
        public const string ErrorMessageViewRecordingsAccessDenied =
            "Access denied. \"{0}\" does not have permission to view recorded sessions.";

        /// <summary>
        /// Used when the per-credential ViewRecordedSessions check fails.
        /// </summary>
        public const string ErrorMessageRecordedSessionAccessDenied =
            "Access denied. \"{0}\" does not have permission to view recorded session for this credential.";

        public const string ErrorMessageSessionRecordNotFound = "Cannot find the requested session record.";

        /// <summary>
        /// Used when the caller is not the user stored on the session record.
        /// </summary>
        public const string ErrorMessageOnlyOneUser = "Only one user can be a part of recorded session.";

        #endregion

        #region Class Fields/Properties

        /// <summary>
        /// The wrapper, verifier and audit service are created once in the constructor and shared
        /// by every call on this instance.
        /// </summary>
        private BusinessWrapper _businessWrapper;
        private AccessVerifier _accessVerifier;
        private IAuditService _auditService;
        /// <summary>
        /// Root folder passed to RecordedSessionStream.FromDataModel. It is taken from
        /// IDataFolderProvider at construction and can be replaced through the public setter.
        /// </summary>
        public string DataFolder { get; set; }
        #endregion
        #region Constructor

        public SessionRecordingBusinessLayer()
        {
            _businessWrapper = new BusinessWrapper();
            _accessVerifier = new AccessVerifier();
            _auditService = new AuditService();

            IDataFolderProvider dataFolderProvider;
            dataFolderProvider = Service.Get<IDataFolderProvider>();
            DataFolder = dataFolderProvider.DataFolder;
        }

        #endregion

        #region Public Methods

        #region Open/Record/Close Session

        /// <summary>
        /// Opens a new proxy session record
        /// </summary>
        /// <returns>the session's id</returns>
        public Guid OpenSession(BelriZoDataContext dataContext, ProxySessionType type, Guid credentialId)
        {
            // Returns the id of the new record. Record and close calls need this id.
            return _businessWrapper.DoBusinessWork(() => DoOpenSession(dataContext, type, credentialId), true);
        }

        /// <summary>
        /// Each buffer becomes one packet stamped with the milliseconds elapsed since the session's
        /// start time.
        /// </summary>
        public void RecordData(BelriZoDataContext dataContext, Guid sessionRecordId, byte[] buffer)
        {
            _businessWrapper.DoBusinessWork(() => DoRecordData(dataContext, sessionRecordId, buffer), true);
        }

        public void CloseSession(BelriZoDataContext dataContext, Guid sessionRecordId)
        {
            _businessWrapper.DoBusinessWork(() => DoCloseSession(dataContext, sessionRecordId), true);
        }

        #endregion

        #region Playback Session/Info

        /// <summary>
        /// Unlike the other read calls, this one also requires the global
        /// ViewRecordedSessionsPermission and writes a playback audit event.
        /// </summary>
        public IRecordedSessionStream GetRecordedSessionStream(BelriZoDataContext dataContext, Guid sessionRecordId)
        {
            return _businessWrapper.DoBusinessWork(() => DoGetRecordedSessionStream(dataContext, sessionRecordId), true);
        }

        /// <summary>
        /// Yields null for any session type other than SSH.
        /// </summary>
        public IRecordedSessionPlayback PlayBackSession(BelriZoDataContext dataContext, Guid sessionRecordId)
        {
            return _businessWrapper.DoBusinessWork(() => DoPlayBackSession(dataContext, sessionRecordId), true);
        }

        public RecordedSessionDetails GetRecordedSessionDetails(BelriZoDataContext dataContext, Guid sessionRecordId)
        {
            return _businessWrapper.DoBusinessWork(() => DoGetRecordedSessionDetails(dataContext, sessionRecordId), true);
        }

        /// <summary>
        /// Lists the records of every credential the current user may view recordings for.
        /// </summary>
        public List<RecordedSessionDisplay> ReadRecordedSessionInfo(BelriZoDataContext dataContext)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadRecordedSessionInfo(dataContext), true);
        }

        /// <summary>
        /// The id may name either a credential or a credential group.
        /// </summary>
        public List<RecordedSessionDisplay> ReadRecordedSessionInfo(BelriZoDataContext dataContext, Guid credentialObjId)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadRecordedSessionInfo(dataContext, credentialObjId), true);
        }

        #endregion

        #endregion

        #region Private Methods
        
        private Guid DoOpenSession(BelriZoDataContext dataContext, ProxySessionType type, Guid credentialId)
        {
            using (DataScope ds = new DataScope())
            {
                // An unknown credential id throws an invalid-argument fault with a generic
                // message.
                ICredential credential = ds.Repository.SingleOrDefault<ICredential>(credentialId);
                
                if (credential == null)
                {
                    throw new BLFaultExceptionInvalidArgument("Cannot find the requested entry.");
                }

                // A new AesManaged generates a random key when constructed. Only that key is
                // stored on the record.
                AesManaged aes = new AesManaged();

                IProxySessionRecord sessionRecord;

                sessionRecord = ds.Repository.New<IProxySessionRecord>();
                sessionRecord.Type = type;
                sessionRecord.Credential = credential;
                sessionRecord.CredentialName = credential.AuditName;
                // Both the user reference and its directory-qualified name are stored, alongside
                // the credential reference and its audit name.
                sessionRecord.User = dataContext.CurrentUser;
                sessionRecord.Username = dataContext.CurrentUser.DirectoryQualifiedName();
                sessionRecord.TimeStarted = Dtz.NowAndHere.DTO;
                sessionRecord.Key = aes.Key;

                // The record is created and flushed before its Id is returned to the caller.
                ds.Repository.CreateAndFlush(sessionRecord);

                return sessionRecord.Id;
            }
        }

        private void DoRecordData(BelriZoDataContext dataContext, Guid sessionRecordId, byte[] buffer)
        {
            using (DataScope ds = new DataScope())
            {
                IProxySessionRecord record = ds.Repository.SingleOrDefault<IProxySessionRecord>(sessionRecordId);

                if (record == null)
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageSessionRecordNotFound);
                }

                // Any user other than the one who opened the session is rejected with
                // ErrorMessageOnlyOneUser.
                if (!dataContext.CurrentUser.Equals(record.User))
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageOnlyOneUser);
                }

                RecordedSessionStream stream;

                stream = RecordedSessionStream.FromDataModel(record, DataFolder);

                // The offset is measured from TimeStarted. For example, a start at 10:00:00.000
                // and a call at 10:00:02.500 give 2500 ms. Convert.ToInt32 rounds the double and
                // throws OverflowException once the offset exceeds Int32.MaxValue milliseconds,
                // about 24.8 days.
                TimeSpan dts = Dtz.NowAndHere.Subtract(new Dtz(record.TimeStarted.Value));
                ProxySessionPacket packet = new ProxySessionPacket(buffer, Convert.ToInt32(dts.TotalMilliseconds));

                stream.AddPacket(packet);

                // Saving comes after AddPacket, so changes the stream makes to the record are part
                // of this flush.
                ds.Repository.SaveAndFlush(record);
            }
        }

        private void DoCloseSession(BelriZoDataContext dataContext, Guid sessionRecordId)
        {
            using (DataScope ds = new DataScope())
            {
                IProxySessionRecord record = ds.Repository.SingleOrDefault<IProxySessionRecord>(sessionRecordId);

                if (record == null)
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageSessionRecordNotFound);
                }

                // Closing has the same owner rule as recording.
                if (!dataContext.CurrentUser.Equals(record.User))
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageOnlyOneUser);
                }

                // A second close overwrites the end time with the later moment.
                record.TimeEnded = Dtz.NowAndHere.DTO;
                ds.Repository.SaveAndFlush(record);
            }
        }

        private IRecordedSessionStream DoGetRecordedSessionStream(BelriZoDataContext dataContext, Guid sessionRecordId)
        {
            using (DataScope ds = new DataScope())
            {
                IUser authenticatedUser = dataContext.CurrentUser;
                // The global permission is checked before the record lookup. A user without it is
                // denied even for an unknown id.
                if (!authenticatedUser.HasPermission(new ViewRecordedSessionsPermission()))
                {
                    throw new BLFaultExceptionAccessDenied(string.Format(ErrorMessageViewRecordingsAccessDenied, authenticatedUser.UserName));
                }

                var record = ds.Repository.SingleOrDefault<IProxySessionRecord>(sessionRecordId);

                if (record == null)
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageSessionRecordNotFound);
                }

                // record.Credential is dereferenced directly, so a record must have a credential
                // to be read.
                var credId = record.Credential.Id;
                if (!_accessVerifier.UserHasPermissionOnObject(authenticatedUser, credId, p => p.ViewRecordedSessions))
                {
                    throw new BLFaultExceptionAccessDenied(string.Format(ErrorMessageRecordedSessionAccessDenied, authenticatedUser.UserName));
                }

                RecordedSessionStream stream;
                // The audit event below is written only after both permission checks pass and the
                // stream is built.
                stream = RecordedSessionStream.FromDataModel(record, DataFolder);


                // Compliance Auditing - Session Recording Playback
                _auditService.Success(dataContext, AuditEventBase.SessionRecordPlayback,
                    new AuditObjects(null, null, null, null, record.Credential, null, null, null, null, null,
                                     record.User, null, null, null, null, null, null, null));


                return stream;
            }
        }

        private IRecordedSessionPlayback DoPlayBackSession(BelriZoDataContext dataContext, Guid sessionRecordId)
        {
            using (DataScope ds = new DataScope())
            {
                IUser authenticatedUser = dataContext.CurrentUser;

                var record = ds.Repository.SingleOrDefault<IProxySessionRecord>(sessionRecordId);

                if (record == null)
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageSessionRecordNotFound);
                }

                var credentialId = record.Credential.Id;

                if (!_accessVerifier.UserHasPermissionOnObject(authenticatedUser, credentialId, p => p.ViewRecordedSessions))
                {
                    throw new BLFaultExceptionAccessDenied(string.Format(ErrorMessageRecordedSessionAccessDenied, authenticatedUser.UserName));
                }
             
                // Only SSH sessions have a playback implementation here.
                switch (record.Type)
                {
                    case ProxySessionType.SSH:

                        return SshRecordedSessionPlayback.FromDataModel(record, authenticatedUser);
                }

                // Any other session type falls through to null.
                return null;
            }
        }

        private RecordedSessionDetails DoGetRecordedSessionDetails(BelriZoDataContext dataContext, Guid sessionRecordId)
        {
            using (DataScope ds = new DataScope())
            {
                IUser authenticatedUser = dataContext.CurrentUser;

                var record = ds.Repository.SingleOrDefault<IProxySessionRecord>(sessionRecordId);

                if (record == null)
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageSessionRecordNotFound);
                }

                var credentialId = record.Credential.Id;

                if (!_accessVerifier.UserHasPermissionOnObject(authenticatedUser, credentialId, p => p.ViewRecordedSessions))
                {
                    throw new BLFaultExceptionAccessDenied(string.Format(ErrorMessageRecordedSessionAccessDenied, authenticatedUser.UserName));
                }


                // The details come from the record. DataLength is then filled in from a stream
                // built over the stored session data.
                var details = RecordedSessionDetails.FromDataModel(record, authenticatedUser);

                var stream = RecordedSessionStream.FromDataModel(record, DataFolder);

                details.DataLength = stream.DataLength;

                return details;

            }
        }

        private List<RecordedSessionDisplay> DoReadRecordedSessionInfo(BelriZoDataContext dataContext, Guid credentialObjId)
        {

            using (DataScope ds = new DataScope())
            {
                IUser authenticatedUser = dataContext.CurrentUser;
                var cred = ds.Repository.SingleOrDefault<ICredential>(credentialObjId);
                // The id is tried first as a credential and then as a credential group.
                if (cred != null)
                {
                    if (!_accessVerifier.UserHasPermissionOnObject(authenticatedUser, credentialObjId, p => p.ViewRecordedSessions))
                    {
                        throw new BLFaultExceptionAccessDenied(string.Format(ErrorMessageRecordedSessionAccessDenied, authenticatedUser.UserName));
                    }

                    // Returns every record of the credential, with no further filtering once the
                    // credential-level check passes.
                    return cred.ProxySessionRecords.Select(RecordedSessionDisplay.FromDataModel).ToList();
                }

                var credGrp = ds.Repository.SingleOrDefault<ICredentialGroup>(credentialObjId);
                if (credGrp != null)
                {
                    //root -- deal with differently for efficiency
                    if (credGrp.Parent == null)
                    {
                        // The root group delegates to the flat query, which filters every
                        // credential in the repository by access level. That query runs in its own
                        // DataScope.
                        return DoReadRecordedSessionInfo(dataContext);
                    }

                    // Gathers the credentials of this group and of the groups reached recursively
                    // through Children.
                    var creds = credGrp.SelectManyRecursiveCyclic(g => g.Children).SelectMany(g => g.Credentials);

                    // The access-level expression is invoked per credential in memory. Credentials
                    // the user cannot view are skipped silently, unlike the single-credential
                    // path, which throws.
                    return creds.Where(c => AccessLevelExpressions.HasAccessLevel<ICredential>(authenticatedUser, p => p.ViewRecordedSessions).Invoke(c))
                                .SelectMany(c => c.ProxySessionRecords)
                                .Select(RecordedSessionDisplay.FromDataModel)
                                .ToList();
                }

                // Reached when the id matches neither a credential nor a group.
                throw new BLFaultExceptionInvalidArgument("Cannot find the requested folder or entry.");
            }
        }

        private List<RecordedSessionDisplay> DoReadRecordedSessionInfo(BelriZoDataContext dataContext)
        {
            using (DataScope ds = new DataScope())
            {
                IUser authenticatedUser = dataContext.CurrentUser;

                // The access filter is passed as an expression to the repository query. The
                // records of all visible credentials are then flattened into display items.
                var items = ds.Repository.Linq<ICredential>()
                              .Where(AccessLevelExpressions.HasAccessLevel<ICredential>(authenticatedUser, p => p.ViewRecordedSessions))
                              .SelectMany(c => c.ProxySessionRecords)
                              .Select(RecordedSessionDisplay.FromDataModel)
                              .ToList();
                return items;
            }
        }

        #endregion
    }
}
