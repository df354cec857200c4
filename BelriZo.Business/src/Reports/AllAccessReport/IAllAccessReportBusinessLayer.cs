/*
 * Declares a flags enum of report columns and a report layer. The layer reads a root id and builds
 * the report as a string from a start id and a column mask.
 */
using System;
using System.ComponentModel.DataAnnotations;
using BelriZo.Business.Data;
using MelveTec;
using Pleasant.Logging;

namespace BelriZo.Business.Reports.AllAccessReport
{
	[Flags]
	public enum AllAccessColumns : long
	{
		None = 0L,
		[Display(Name = "Credential Object Name")]
		CredObjName = 0x01,
		[Display(Name = "Credential Object ID")]
		CredObjId = 0x02,
		[Display(Name = "User Name")]
		UserName = 0x04,
		[Display(Name = "Access Level Name")]
		AccessLevelName = 0x08,
		[Display(Name = "Access Level ID")]
		AccessLevelId = 0x10,
		[Display(Name = "Access Expiry (yyyy-MM-dd HH:mm:ssZ)")]
		AccessExpiry = 0x20,
		/// <summary>
		/// Sentinel is the next bit after the columns and is not part of All. All is 1+2+4+8+16+32
		/// = 63 (0x3F), and Sentinel is 64.
		/// </summary>
		Sentinel = 0x40,
		All = CredObjName | CredObjId | UserName | AccessLevelName | AccessLevelId | AccessExpiry
	}
	public interface IAllAccessReportBusinessLayer
	{
		Guid ReadRootId(BelriZoDataContext context);

		string GenerateReport(BelriZoDataContext context, IDatabaseEngineRegistry registry, Guid startId, AllAccessColumns cols);
	}
}
