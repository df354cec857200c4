/*
 * Holds the values an automatic report email needs: recipient, subject, report link, name, HTML
 * body and an optional attachment.
 */
using Pleasant.IO;

namespace BelriZo.Business.Templates
{
    public class AutoReportMessageData :ISecureMessageData
    {
        public string RecipientEmail { get; set; }
        public string Subject { get; set; }

        public string ReportUrl { get; set; }
        public string ReportName { get; set; }
        public string ReportBody { get; set; }
        public FileWrapper ReportAttachment { get; set; }

    }
}
