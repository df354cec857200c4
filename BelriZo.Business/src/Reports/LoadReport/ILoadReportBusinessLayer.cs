/*
 * Declares load report figures taken from a data context. They include counts of users, roles,
 * folders, credentials, audit and proxy events and attachments, averages per user and per day, the
 * date of the first audit event and recent errors.
 */
using BelriZo.Business.Data;
using System;
using System.Collections.Generic;

namespace BelriZo.Business.Reports.LoadReport
{
	public interface ILoadReportBusinessLayer
	{
		int GetUsersCount(BelriZoDataContext dataContext);
		int GetRolesCount(BelriZoDataContext dataContext);
		int GetFoldersCount(BelriZoDataContext dataContext);
		int GetCredentialsCount(BelriZoDataContext dataContext);
		decimal GetAverageNumberOfFoldersPerUser(BelriZoDataContext dataContext);
		decimal GetAverageNumberOfCredentialsPerUser(BelriZoDataContext dataContext);
		int GetNumberOfAuditEvents(BelriZoDataContext dataContext);
		/// <summary>
		/// The date is nullable, so the call can return no date.
		/// </summary>
		DateTimeOffset? GetDateOfFirstAuditEvent(BelriZoDataContext dataContext);
		decimal GetAverageCredentialAccessPerDay(BelriZoDataContext dataContext, Int32 numOfDays, Guid? credentialAccessTypeIdentifier);
		int GetNumberOfProxyCredentialEvents(BelriZoDataContext dataContext);
		int GetNumberOfAttachedFiles(BelriZoDataContext dataContext);
		long GetSizeOfAttachedFiles(BelriZoDataContext dataContext);
		/// <summary>
		/// GetLastNError is the only call here that takes no data context.
		/// </summary>
		IList<IErrorLog> GetLastNError(int numberOfErrors);
	}
}
