/*
 * Describes the automatic report email template. It accepts and produces AutoReportMessageData and
 * supplies default text for each email part. It also gives a name, a description and a sample
 * payload for previews. The defaults are templates whose double-braced names match
 * AutoReportMessageData properties.
 */
using Pleasant.Templating;
using System;
using System.Resources;

namespace BelriZo.Business.Templates
{
    public class AutoReportMessageTemplateData : ITemplateData
    {
        public Type Accepts
        {
            get { return typeof(AutoReportMessageData); }
        }

        public Type ConvertsTo
        {
            get { return typeof(AutoReportMessageData); }
        }

        /// <summary>
        /// Picks the default by the runtime type of the part, and the first matching branch wins.
        /// Any part type not listed returns null, meaning no default.
        /// </summary>
        public string DefaultContent(ITemplatePart contentPart)
        {
            if(contentPart is EmailToListContentPart)
            {
                return "{{ RecipientEmail }}";
            }
            else if(contentPart is EmailSubjectContentPart)
            {
                return "{{ Subject }}";
            }
            else if(contentPart is HtmlContentPart)
            {
                // The HTML default puts the report name and link first. ReportBody comes last,
                // after two line breaks.
                return "<h3>Pleasant Password Server - Report Received</h3>\n" +
                       "<p>You have received a new {{ ReportName }}. To view this report on the web client, click the following link:</p>\n" +
                       "<p>{{ ReportUrl }}</p>\n" +
                       "<br/>\n" +
                       "<br/>\n"+
                       "{{ ReportBody }}";
                       
            }
            else if (contentPart is EmailAttachmentContentPart)
            {
                // The attachment part is filled from the ReportAttachment property, a FileWrapper.
                return "{{ ReportAttachment }}";
            }
            else
            {
                return null;
            }
        }

        public string Description
        {
            get {
                return "Message information for Reports to be sent to users";
            }
        }

        public string Name
        {
            get {
                return "Automatic Report Email";
            }
        }

        public object SampleData
        {
            get {
                // Sample values for previewing the template. ReportAttachment is null, so the
                // attachment placeholder has no file behind it.
                return new AutoReportMessageData()
                {
                    RecipientEmail = "test@test.com",
                    Subject = "Pleasant Password Server: Test Report Message",
                    ReportName = "Test",
                    ReportUrl = "http://localhost:10000/Admin/AllSettingsReport",
                    ReportBody = "<p>Test</p>",
                    ReportAttachment = null
                };
            }
        }
    }
}
