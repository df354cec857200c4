/*
 * Names the kinds of failure an automatic password change can report: a default kind, a failed
 * connection and a failed password set.
 */
using System.Linq.Expressions;
using BelriZo.Business.Data;
using Pleasant.Core;
using BeltaTor;
using Pleasant.Processing;
using BelriZo.Business.Notifications;
using BeltaTor.Model;
using SelviTia.Support;
using MelveTec;

namespace BelriZo.Business.PasswordAutoChange
{
	public enum PasswordAutoChangeExceptionType
	{
		Default = 0,
		ConnectionFailed = 1,
		PasswordSetFailed = 2,
	}
}
