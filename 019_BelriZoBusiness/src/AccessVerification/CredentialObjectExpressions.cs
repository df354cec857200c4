using System.Linq.Expressions;
using BelriZo.Business.Data;

namespace BelriZo.Business.AccessVerification
{
	/// <summary>
	/// This class has no members at present.
	/// </summary>
	public static class CredentialObjectExpressions
	{
	}
}
