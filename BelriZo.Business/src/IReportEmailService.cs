/*
 * Builds report emails from ReportEmailParameters: URL, subject line, HTML body and attachment. It
 * also resolves role and user ids to email addresses and sends batches of AutoReportMessageData.
 */
using System;
using System.Collections.Generic;
using Pleasant.DependencyInjection;
using BelriZo.Business.Templates;
using Pleasant.IO;

namespace BelriZo.Business
{
    [Injectable]
    public interface IReportEmailService
    {
        void SendReport(IEnumerable<AutoReportMessageData> data);

        IList<string> GetEmailAddresses(IList<Guid> roleIds, IList<Guid> userIds);

        string GetReportUrl(ReportEmailParameters parameters);

        string GetSubjectLine(ReportEmailParameters parameters);

        string GetReportHtml(ReportEmailParameters parameters);

        FileWrapper GetReportAttachment(ReportEmailParameters parameters);

    }
}
