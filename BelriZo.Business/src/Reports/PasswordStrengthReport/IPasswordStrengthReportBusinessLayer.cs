/*
 * Declares one call that maps credentials to their strength, given an expired switch and a maximum
 * strength.
 */
using System.Collections.Generic;
using BelriZo.Business.Data;

namespace BelriZo.Business.Reports.PasswordStrengthReport
{
	public interface IPasswordStrengthReportBusinessLayer
	{
		IDictionary<Credential, PasswordStrength> StrengthReportGetCredentials(BelriZoDataContext dataContext, bool showExpired, int maxStr);
	}
}
