/*
 * Extends the load report business layer with two attachment queries. Each query opens its own
 * DataScope, which is disposed before the method returns.
 */
using System;
using System.Collections.Generic;
using BelriZo.Business.Data;
using BelriZo.Business.Reports.LoadReport;
using MelveTec;
using System.Linq;
using BelriZo.Business.AccessVerification;

namespace BelriZo.Business.Reports.AttachmentReport
{
    public class AttachmentReportBusinessLayer:LoadReportBusinessLayer,IAttachmentReportBusinessLayer
    {
        public IList<FileAttachment> GetAttachments(BelriZoDataContext dataContext)
        {
            using (var scope = new DataScope())
            {
               // ToList runs inside the scope, so every data model is converted by
               // FileAttachment.FromDataModel and the list is complete before the scope is
               // disposed.
               IList<FileAttachment> result = scope.Repository.Linq<IFileAttachment>().Select(m => FileAttachment.FromDataModel(m)).ToList();
               return result;
            }
        }

        public string GetCredentialPath(BelriZoDataContext dataContext,Guid credId)
        {
            using (var scope = new DataScope())
            {
                // Looks up the credential by id with Single and returns the FullPath read while
                // the scope is still open.
                var credentialObject = scope.Repository.Single<ICredential>(credId);
                return credentialObject.FullPath;
            }
        }
    }
}
