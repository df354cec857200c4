/*
 * Declares attachment report calls: the count and total size of attached files, the list of
 * attachments and the path string of a credential found by id.
 */
using BelriZo.Business.Data;
using System;
using System.Collections.Generic;

namespace BelriZo.Business.Reports.AttachmentReport
{
	public interface IAttachmentReportBusinessLayer
	{
		int GetNumberOfAttachedFiles(BelriZoDataContext dataContext);
		long GetSizeOfAttachedFiles(BelriZoDataContext dataContext);
		IList<FileAttachment> GetAttachments(BelriZoDataContext dataContext);
		string GetCredentialPath(BelriZoDataContext dataContext, Guid credId);
	}
}
