/*
 * Records audit events in the database and mirrors each one to a text log and, when configured, to
 * a syslog server over UDP. Success, Error and Denied set the status and pass to Event, which
 * checks its arguments and the global logging switch. Success events are written synchronously in
 * a scope that inherits the caller's repository. Other events are queued as background work with
 * their own scope. HandleEvent resolves the configured event type, reuses or creates the audit
 * session, saves the event and writes the message. For many events, GetBulkInfo is called once and
 * HandleBulkEvent once per item; HandleBulkEvent returns messages that can then be passed to
 * DoStandardLogging and DoSysLogLogging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelriZo.Business.Data;
using MelveTec;
using Pleasant.Logging;
using Pleasant.Processing;
using SyslogNet.Client;
using SyslogNet.Client.Serialization;
using SyslogNet.Client.Transport;
using Environment = System.Environment;

namespace BelriZo.Business {
	public class AuditService : IAuditService {
		/// <summary>
		/// AuditLogger gets one line per message passed to DoStandardLogging. SysLogLogger only
		/// records failures to reach the syslog host.
		/// </summary>
		protected static readonly Pleasant.Logging.ILog AuditLogger = LogManager.GetLogger("PasswordServerAudit");
		protected static readonly Pleasant.Logging.ILog SysLogLogger = LogManager.GetLogger("SysLogLogger");

		public void Success(BelriZoDataContext dataContext, IAuditEventType eventType, AuditObjects auditObjects = null) {

			// Only Success skips Reset sessions; Error and Denied still record events for them.
			if(dataContext.SessionType == AuditSessionType.Reset) {
				return; //We don't care to log any Reset events. It just fills up space.
			}
			// A caller-supplied AuditObjects is changed in place: its Status is overwritten before
			// the event is built.
			auditObjects = auditObjects ?? new AuditObjects();
			auditObjects.Status = AuditStatusEnum.Success;
			Event(dataContext, eventType, auditObjects);
		}
		public void Error(BelriZoDataContext dataContext, IAuditEventType eventType, AuditObjects auditObjects = null) {
			auditObjects = auditObjects ?? new AuditObjects();
			auditObjects.Status = AuditStatusEnum.Error;
			Event(dataContext, eventType, auditObjects);
		}
		public void Denied(BelriZoDataContext dataContext, IAuditEventType eventType, AuditObjects auditObjects = null) {
			auditObjects = auditObjects ?? new AuditObjects();
			auditObjects.Status = AuditStatusEnum.Denied;
			Event(dataContext, eventType, auditObjects);
		}

		protected void Event(BelriZoDataContext dataContext, IAuditEventType eventType, AuditObjects auditObjects) {
			if(dataContext == null) {
				throw new ArgumentNullException("dataContext");
			}
			if(eventType == null) {
				throw new ArgumentNullException("eventType");
			}
			// The argument checks run first, so null arguments throw even when logging is switched
			// off.
			if(!AuditEventTypeCatalog.LoggingEnabled) {
				//Considered not an error. We are just driving to save DB space.
				return;
			}

			// Any status other than Success, including Error and Denied, takes the queued path.
			if(auditObjects.Status == AuditStatusEnum.Success) {
				//We'll accept the cost of doing the work to validate the request does indeed work.
				LocalEvent(dataContext, eventType, auditObjects);
			}
			else {
				DissociatedEvent(dataContext, eventType, auditObjects);
			}
		}

		protected virtual void LocalEvent(BelriZoDataContext dataContext, IAuditEventType eventType, AuditObjects auditObjects) {
			using(DataScope scope = new DataScope(RepoSource.Inherit<IAuditEvent>())) {
				HandleEvent(scope.Repository, dataContext, eventType, auditObjects);
			}
		}

		/// <summary>
		/// The queued lambda runs later in its own DataScope, so entities in ao, which belong to
		/// the caller's scope, are reloaded by Id. If a row no longer exists, SingleOrDefault gives
		/// null for that reference. Status, UsageComment, AuditData and Enrolled are copied as they
		/// are. The dataContext is captured as it stands.
		/// </summary>
		protected virtual void DissociatedEvent(BelriZoDataContext dataContext, IAuditEventType eventType, AuditObjects ao) {
			new BusinessWrapper().QueueBusinessWork(() => {
				using(DataScope scope = new DataScope()) { //Own repo
					AuditObjects newAo = new AuditObjects {
						Status = ao.Status,
						UsageComment = ao.UsageComment,
						AuditData = ao.AuditData,
						ClientConfig = ao.ClientConfig == null ? null : scope.Repository.SingleOrDefault<IClientConfig>(ao.ClientConfig.Id),
						CredentialObject = ao.CredentialObject == null ? null : scope.Repository.SingleOrDefault<ICredentialObject>(ao.CredentialObject.Id),
						ParentCredentialObject = ao.ParentCredentialObject == null ? null : scope.Repository.SingleOrDefault<ICredentialObject>(ao.ParentCredentialObject.Id),
						CredObjAction = ao.CredObjAction == null ? null : scope.Repository.SingleOrDefault<ICredObjAction>(ao.CredObjAction.Id),
						PasswordProfile = ao.PasswordProfile == null ? null : scope.Repository.SingleOrDefault<IPasswordProfile>(ao.PasswordProfile.Id),
						Role = ao.Role == null ? null : scope.Repository.SingleOrDefault<IRole>(ao.Role.Id),
						SubRole = ao.SubRole == null ? null : scope.Repository.SingleOrDefault<IRole>(ao.SubRole.Id),
						User = ao.User == null ? null : scope.Repository.SingleOrDefault<IUser>(ao.User.Id),
						Notification = ao.Notification == null ? null : scope.Repository.SingleOrDefault<INotification>(ao.Notification.Id),
						CredentialHost = ao.CredentialHost == null ? null : scope.Repository.SingleOrDefault<ICredentialHost>(ao.CredentialHost.Id),
						UserPolicy = ao.UserPolicy == null ? null : scope.Repository.SingleOrDefault<IUserPolicy>(ao.UserPolicy.Id),
						ChallengePolicy = ao.ChallengePolicy == null ? null : scope.Repository.SingleOrDefault<IChallengePolicy>(ao.ChallengePolicy.Id),
						Question = ao.Question == null ? null : scope.Repository.SingleOrDefault<IQuestion>(ao.Question.Id),
						Enrolled = ao.Enrolled
					};

					HandleEvent(scope.Repository, dataContext, eventType, newAo);
				}
			}, true);
		}

		protected virtual void HandleEvent(DataRepository repo, BelriZoDataContext dataContext, IAuditEventType eventType, AuditObjects auditObjects) {

			// Exactly one assigned type must match the identifier. None throws BLFaultException,
			// and more than one makes SingleOrDefault throw.
			IAssignedAuditEventType assignedType = repo.Linq<IAssignedAuditEventType>().SingleOrDefault(x => x.Identifier == eventType.Identifier);
			if(assignedType == null) {
				throw new BLFaultException(string.Format("Auditing for {0} not configured correctly. No available entry found.", eventType.Name));
			}
			if(!assignedType.Enabled) {
				return;
			}

			// The session must exist before the event is created. FetchSession flushes a new
			// session so the event can reference it.
			IAuditSession session = FetchSession(repo, dataContext);
			IAuditEvent evt = eventType.NewEvent(repo, session, assignedType, auditObjects);
			// The event is flushed before the message is built and sent. This means a logged line
			// always has a stored row behind it.
			repo.SaveAndFlush(evt);

			string message = GenerateLoggingMessage(evt);
			DoStandardLogging(new List<string> { message });
			DoSysLogLogging(repo, new List<string> { message });
		}

		/// <summary>
		/// Performs the same checks as Event and HandleEvent once for a batch. It returns null when
		/// logging or the event type is disabled, so callers must test for null before calling
		/// HandleBulkEvent.
		/// </summary>
		public AuditBulkInfo GetBulkInfo(DataRepository repo, BelriZoDataContext dataContext, IAuditEventType eventType) {
			if(dataContext == null) {
				throw new ArgumentNullException("dataContext");
			}
			if(eventType == null) {
				throw new ArgumentNullException("eventType");
			}
			if(!AuditEventTypeCatalog.LoggingEnabled) {
				//Considered not an error. We are just driving to save DB space.
				return null;
			}
			IAssignedAuditEventType assignedType = repo.Linq<IAssignedAuditEventType>().SingleOrDefault(x => x.Identifier == eventType.Identifier);
			if(assignedType == null) {
				throw new BLFaultException(string.Format("Auditing for {0} not configured correctly. No available entry found.", eventType.Name));
			}
			if(!assignedType.Enabled) {
				return null;
			}

			return new AuditBulkInfo {
				Repository = repo,
				EventType = eventType,
				AssignedEventType = assignedType,
				Session = FetchSession(repo, dataContext)
			};
		}
		/// <summary>
		/// Saves without flushing and does no logging itself. It only returns the message, leaving
		/// the flush and the DoStandardLogging or DoSysLogLogging calls to whoever gathers the
		/// batch.
		/// </summary>
		public string HandleBulkEvent(AuditBulkInfo info, AuditObjects auditObjects) {
			IAuditEvent evt = info.EventType.NewEvent(info.Repository, info.Session, info.AssignedEventType, auditObjects);
			info.Repository.Save(evt);
			return GenerateLoggingMessage(evt);
		}

		/// <summary>
		/// Sessions are matched on AuditSessionId. A new one copies the context's type, IP address,
		/// user name and user, and is flushed at once so that later lookups in the same repository
		/// find it instead of creating a duplicate.
		/// </summary>
		protected virtual IAuditSession FetchSession(DataRepository repo, BelriZoDataContext dataContext) {
			IAuditSession session = repo.Linq<IAuditSession>().SingleOrDefault(x => x.SessionId == dataContext.AuditSessionId);
			if(session != null) {
				return session;
			}

			session = repo.New<IAuditSession>();
			session.SessionId = dataContext.AuditSessionId;
			session.SessionType = dataContext.SessionType;
			session.IpAddress = dataContext.IpAddress;
			session.Username = dataContext.ActiveUserName;
			session.User = dataContext.CurrentUser;
			repo.SaveAndFlush(session);

			return session;
		}

		protected virtual string GenerateLoggingMessage(IAuditEvent evt) {
			// For example, user admin, status Success, type Login and comment "x" give "admin -
			// Success - Login - <display message> - x". An empty comment drops the trailing " - x"
			// part.
			string usageComment = string.IsNullOrEmpty(evt.UsageComment) ? "" : " - " + evt.UsageComment;
			string message = string.Format("{0} - {1} - {2} - {3}{4}", evt.Session.Username, evt.EventStatus, evt.EventType.Name, evt.GetDisplayMessage(), usageComment);
			return message;
		}

		public void DoStandardLogging(IList<string> messages) {
			foreach(string message in messages) {
				AuditLogger.InfoFormat("{0}", message);
			}
		}

		public void DoSysLogLogging(DataRepository repo, IList<string> messages) {
			// An empty list returns before the syslog setting is queried. More than one ISysLog
			// row makes SingleOrDefault throw.
			if(!messages.Any()) {
				return;
			}
			ISysLog sysLog = repo.Linq<ISysLog>().SingleOrDefault(); //Get the relevant setting in Pleasant Logging.
			if(sysLog == null || !sysLog.IsEnabled) {
				return;
			}

			foreach(string message in messages) {
				DoSysLogLoggingInternal(sysLog.Host, sysLog.Port, sysLog.Facility, message);
			}
		}
		/// <summary>
		/// Each message builds a new UDP sender and is sent with Informational severity, the
		/// machine name as host, and RFC 3164 formatting. Any exception, including DNS lookup
		/// failure, is logged and swallowed so that auditing continues.
		/// </summary>
		private void DoSysLogLoggingInternal(string host, short port, Facility facility, string message) {
			try {
				SyslogUdpSender sender = new SyslogUdpSender(GetAddressForFamily(host), port);
				sender.Send(new SyslogMessage(DateTimeOffset.Now, facility, Severity.Informational, Environment.MachineName, "Pleasant Password Server", message), new SyslogRfc3164MessageSerializer());
			}
			catch(Exception ex) {
				SysLogLogger.ErrorFormat("Problem with Syslog Host: {0}:{1}. {2}", host, port, ex.Message);
			}
		}

		/// <summary>
		/// Resolves the host through DNS and returns the first address of the requested family,
		/// IPv4 by default. An empty host is returned as it is, and a host with no matching address
		/// falls back to the original name.
		/// </summary>
		protected static string GetAddressForFamily(string host, System.Net.Sockets.AddressFamily family = System.Net.Sockets.AddressFamily.InterNetwork) {
			if(string.IsNullOrEmpty(host)) {
				return host;
			}

			System.Net.IPAddress address = System.Net.Dns.GetHostAddresses(host).FirstOrDefault(a => a.AddressFamily == family);
			return address != null ? address.ToString() : host;
		}
	}
}
