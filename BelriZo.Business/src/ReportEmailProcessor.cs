/*
 * Runs an automated report email job. Execute resolves recipient addresses, asks
 * IReportEmailService for the report's link, subject, HTML body and attachment, builds one message
 * per recipient, and sends them all in a single SendReport call.
 */
using System.Collections.Generic;
using System.Linq;
using Pleasant.Core;
using Pleasant.IO;
using Pleasant.Logging;
using Pleasant.Processing;
using BelriZo.Business.Data;
using BelriZo.Business.Reports.AllAccessReport;
using BelriZo.Business.Reports.CredentialAccessReport;
using BelriZo.Business.Templates;

namespace BelriZo.Business
{
    public class ReportEmailProcessor : Processor<ReportEmailParameters>
    {
        private readonly IReportEmailService _emailService;
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();
        public ReportEmailProcessor(IReportEmailService emailService)
        {
            _emailService = emailService;        
        }

        public override string Name
        {
            get { return "Report Email"; }
        }

        public override string Description
        {
            get
            {
                return "Sets up automatic emailing of reports.";
            }
        }

        public override bool Accepts(System.Type type)
        {
            return AcceptsNull(type);
        }

        public override System.Type YieldsFor(System.Type input)
        {
            // The processor produces no output data, so after the acceptance check it yields no
            // type.
            ThrowExceptionIfNotAccepted(input);
            return null;
        }

        public override IEnumerableDataSourceFactory Execute(ReportEmailParameters parameters, IEnumerableDataSourceFactory dataSourceFactory)
        {
            Log.Debug("Executing automated report process");
            var recipientEmails = _emailService.GetEmailAddresses(parameters.RecipientRoles,
                                                                 parameters.RecipientUsers);

            //if there are no recipients listed, exit
            if (!recipientEmails.Any())
            {
                // With no recipients, nothing is generated or sent.
                return null;
            }

            var reportUrl = _emailService.GetReportUrl(parameters);
            var subjectLine = _emailService.GetSubjectLine(parameters);
            var reportHtml = _emailService.GetReportHtml(parameters);
            // The attachment is requested only when the HTML was produced. A failed report
            // therefore goes out with no attachment.
            FileWrapper file = reportHtml==null?null:_emailService.GetReportAttachment(parameters);
            if (reportHtml == null)
            {
                // A null body is replaced with an error paragraph, so recipients still get a
                // message saying the report could not be built.
                reportHtml =
                    "<p style='color:red'>Unable to generate report since it has one or more invalid parameters. Please check the Password Server logs for details.</p>";
            }

            var messages = new List<AutoReportMessageData>();

            foreach (var email in recipientEmails)
            {
                // Every message shares the same URL, subject, body and attachment object. Only the
                // recipient address differs.
                messages.Add(new AutoReportMessageData
                {
                    RecipientEmail = email,
                    ReportName = parameters.Type.GetDisplayName(),
                    ReportUrl = reportUrl,
                    Subject = subjectLine,
                    ReportBody = reportHtml,
                    ReportAttachment = file
                });
            }

            Log.Debug("Sending " + messages.Count + "  emails");
            _emailService.SendReport(messages);

            // Execute always returns null, whether or not mail was sent.
            return null;
        }
    }
}
