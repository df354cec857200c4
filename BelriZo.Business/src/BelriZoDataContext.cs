/*
 * Holds the acting user's identity and session details, loads that user from the repository on
 * demand, and joins the session id and user id into an audit key.
 */
using System;
using System.Linq;

using BelriZo.Business.Data;

using MelveTec;

namespace BelriZo.Business
{
	public class BelriZoDataContext
	{
		public BelriZoDataContext(Guid activeUserId, string activeUserName, string ipAddress, string sessionId, AuditSessionType sessionType)
		{
			ActiveUserId = activeUserId;
			// Only the name is normalised: a null name becomes empty, while the other strings are
			// stored as passed, null included.
			ActiveUserName = activeUserName ?? String.Empty;
			IpAddress = ipAddress;
			SessionId = sessionId;
			SessionType = sessionType;
		}

		public Guid ActiveUserId { get; private set; }
		public string ActiveUserName { get; private set; }
		public string IpAddress { get; private set; }
		public string SessionId { get; private set; }
		public AuditSessionType SessionType { get; private set; }

		public IUser CurrentUser
		{
			get
			{
				if (ActiveUserId == Guid.Empty) return null;

				using (var scope = new DataScope(RepoSource.Inherit<IUser>()))
				{
					var user = scope.Repository.SingleOrDefault<IUser>(ActiveUserId);
					if (user != null) return user;

					// Each read opens a new scope and queries again; when no user row matches, a
					// reset-user row with the same id is copied into a user, otherwise null is
					// returned.
					var resetUser = scope.Repository.SingleOrDefault<IResetUser>(ActiveUserId);
					if (resetUser != null)
						user = resetUser.CopyToUser();

					return user;
				}
			}
		}

		internal string AuditSessionId
		{
			get
			{
				// Plain string concatenation, so a null SessionId yields just the Guid's text.
				return SessionId + ActiveUserId;
			}
		}
	}
}
