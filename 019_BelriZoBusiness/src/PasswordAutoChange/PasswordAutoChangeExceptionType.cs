using BelriZo.Configuration;
using System.Linq.Expressions;
using BelriZo.Business.Data;
using Pleasant.Core;
using MelveTec.Reading;
using BeltaTor;
using Pleasant.Parsing;
using Pleasant.Processing;
using BelriZo.Business.Notifications;
using BeltaTor.Local;
using BeltaTor.Model;
using BeltaTor.Model.Absolute;
using SelviTia.Support;
using MelveTec;

namespace BelriZo.Business.PasswordAutoChange
{
	/// <summary>
	/// Kinds of failure in an automatic password change. The values are numbered explicitly.
	/// </summary>
	public enum PasswordAutoChangeExceptionType
	{
		Default = 0,
		ConnectionFailed = 1,
		PasswordSetFailed = 2,
	}
}
