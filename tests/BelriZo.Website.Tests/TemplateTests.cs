using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using MimeKit;
using Pleasant.Net.Mail.Tests;
using Xunit;

namespace BelriZo.Website.Tests
{
    [Collection("site")]
    public class TemplateTests
    {
        private readonly TestSite _site;

        public TemplateTests(TestSite site)
        {
            _site = site;
        }

        [Fact]
        public void The_password_reset_template_edited_on_its_page_is_the_reset_mails_text_until_it_is_reset()
        {
            var port = TestSite.FreePort();
            using (var smtp = new LoopbackSmtpServer(port))
            {
                var admin = new Browser(_site);
                admin.Get("Account/SignIn");
                admin.Post("Account/SignIn", "UserName", "admin", "Password", "admin");
                _site.ExecuteOnSite("UPDATE \"SmtpConfig\" SET \"Enabled\" = true, \"Host\" = '127.0.0.1', \"Port\" = @p0, \"From\" = @p1, \"Username\" = NULL, \"Password\" = NULL",
                    port, "server@site.test");
                _site.ExecuteOnSite("UPDATE \"User\" SET \"Email\" = @p0, \"EmailConfirmed\" = true WHERE \"UserName\" = 'admin'", "admin@site.test");
                try
                {
                    admin.Get("Admin/Template");
                    // The edit link is found by its text. The href is HTML-decoded because
                    // attribute values escape characters such as "&".
                    var edit = WebUtility.HtmlDecode(Regex.Match(admin.Page, "href=\"/(Admin/Template/Edit[^\"]+)\">Password Reset<").Groups[1].Value);
                    admin.Get(edit);
                    // An input fills groups 1 and 2, a textarea groups 3 and 4; the empty pair of
                    // the other branch adds nothing when they are joined.
                    var fields = Regex.Matches(admin.Page, "<input [^>]*name=\"([^\"]*)\"[^>]*value=\"([^\"]*)\"|<textarea [^>]*name=\"([^\"]*)\"[^>]*>\\s*([^<]*)</textarea>")
                        .Cast<Match>().Select(m => new[] { m.Groups[1].Value + m.Groups[3].Value, WebUtility.HtmlDecode(m.Groups[2].Value + m.Groups[4].Value) })
                        .Where(f => f[0] != "__RequestVerificationToken").ToList();
                    // The field whose value holds EmailTextBodyContentPart names the text body's
                    // type. Its name, with ContentType turned into Content, is the name of the
                    // body field itself.
                    var body = fields.Single(f => f[1].Contains("EmailTextBodyContentPart"))[0].Replace("ContentType", "Content");
                    // {{ResetUrl}} is where the mail puts the reset link, which the assertion
                    // below checks.
                    fields.Single(f => f[0] == body)[1] = "Edited: reset at {{ResetUrl}}";
                    admin.Post("Admin/Template/Edit", fields.SelectMany(f => f).ToArray());
                    Assert.Equal("/Admin/Template", admin.Location);

                    Assert.Matches("Edited: reset at " + Regex.Escape(_site.Url) + @"Account/Password/Reset\?\S+", ResetMail(smtp));

                    admin.Get("Admin/Template");
                    // The reset form is found on the list page; posting it brings back the default
                    // text checked below.
                    admin.Post(WebUtility.HtmlDecode(Regex.Match(admin.Page, "<form action=\"/(Admin/Template/Reset[^\"]+)\"").Groups[1].Value));
                    Assert.StartsWith("A password reset has been requested for your account.", ResetMail(smtp));
                }
                finally
                {
                    // Mail is switched off again for the other tests on the shared site.
                    _site.ExecuteOnSite("UPDATE \"SmtpConfig\" SET \"Enabled\" = false");
                }
            }
        }

        /// <summary>The text of the mail that the forgotten password form sends the administrator.</summary>
        private string ResetMail(LoopbackSmtpServer smtp)
        {
            // Earlier mail is cleared so that Single sees only this request's mail.
            smtp.Messages.Clear();
            var browser = new Browser(_site);
            browser.Get("Account/ForgotPassword");
            browser.Post("Account/ForgotPassword", "Email", "admin@site.test");
            return MimeMessage.Load(new MemoryStream(Encoding.UTF8.GetBytes(smtp.Messages.Single()))).TextBody;
        }
    }
}
