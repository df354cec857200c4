using System;
using System.IO;
using System.Linq;
using System.Text;
using Pleasant.Registration;
using Pleasant.Security.Wpf;
using Xunit;

namespace BerryExtract.Data.Tests
{
    public class BackupTests
    {
        /// <summary>
        /// Suffix that follows a cut message text for an unlicensed user.
        /// </summary>
        private const string Unlicensed = "... (Purchase a license to see the full message)";
        private static readonly DateTime Received = new DateTime(2012, 3, 4, 5, 6, 7, DateTimeKind.Utc);

        static BackupTests()
        {
            // RegistrationHandler.Initialize can't run here (its register dialog needs WPF, which
            // Mono lacks), so the handler is put in the state the program's start leaves with no
            // key: its infinite trial, unregistered. Message texts are cut as for an unlicensed user.
            var handler = (RegistrationHandler)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(RegistrationHandler));
            typeof(RegistrationHandler).GetProperty("Trial").SetValue(handler, new TrialInfinite());
            // The handler is stored in the static _Instance, so every test of the class sees it
            // through RegistrationHandler.Instance.
            typeof(RegistrationHandler).GetField("_Instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, handler);
        }

        /// <summary>An SMS's metadata field: direction at 0 (0 sent), Java milliseconds at 13.</summary>
        private static byte[] SmsMetadata(bool sent, DateTime utc)
        {
            var data = new byte[30];
            data[0] = (byte)(sent ? 0 : 1);
            // Milliseconds since the Unix epoch, 8 bytes little-endian; the other bytes of the 30
            // stay zero. Received gives 1330837567000.
            BackupBuilder.LittleEndian((long)(utc - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds, 8).CopyTo(data, 13);
            return BackupBuilder.Field(1, data);
        }

        private static string Backup()
        {
            // The order here fixes the index each record is written with, and the order of
            // data.Databases.
            return new BackupBuilder("Address Book - All", "Tasks", "SMS Messages", "MMS Messages")
                .Record("Address Book - All", BackupBuilder.Field(0x20, "Ann"), BackupBuilder.Field(0x20, "Lee"), BackupBuilder.Field(0x08, "+1 (555) 010-0199"))
                .Record("SMS Messages", SmsMetadata(false, Received), BackupBuilder.Field(2, "+15550100199"), BackupBuilder.Field(4, Encoding.ASCII.GetBytes("Hello there")))
                .Record("Tasks", BackupBuilder.Field(1, "skipped"))
                .Record("SMS Messages", SmsMetadata(true, Received.AddDays(-1)), BackupBuilder.Field(2, "555 0100 777"), BackupBuilder.Field(4, new byte[] { 0x4F, 0x6B, 0x00, 0x1B, 0x65 }))
                .Record("MMS Messages",
                    BackupBuilder.Field(0x33, "X-Mms-Message-Type"), BackupBuilder.Field(0x34, "128"),
                    BackupBuilder.Field(0x32, BackupBuilder.LittleEndian(1330837567000L + 60000, 8)),
                    BackupBuilder.Field(0x72, "+15550100199"),
                    BackupBuilder.Field(0x33, "Subject"), BackupBuilder.Field(0x34, "Photos"),
                    BackupBuilder.Field(0x68, Encoding.ASCII.GetBytes("application/vnd.wap\0\0  see you")))
                .Save();
        }

        [Fact]
        public void A_backup_gives_its_messages_by_date_and_its_contacts_with_one_for_each_unknown_number()
        {
            var data = new IpdData(Backup(), true, true, true);

            Assert.Equal(4, data.Databases.Length);
            Assert.Equal(new[] { BBDatabase.AddressBookAll, BBDatabase.Tasks, BBDatabase.SMSMessages, BBDatabase.MMSMessages }, data.Databases.Select(d => d.Name).ToArray());
            var messages = data.AllMessages.ToList();
            // Messages come sorted by date: the sent SMS a day before Received, then the received
            // SMS, then the MMS.
            Assert.Equal(new[] { "555 0100 777", "+15550100199", "+15550100199" }, messages.Select(m => m.Number));
            Assert.Equal(new[] { true, false, true }, messages.Select(m => m.WasSent));
            Assert.Equal(Received, messages[1].Date.Value.ToUniversalTime());
            Assert.Equal(Received.AddMinutes(1), messages[2].Date.Value.ToUniversalTime());
            Assert.Equal("Hello" + Unlicensed, messages[1].Text);
            Assert.Equal("Ok@€" + Unlicensed, messages[0].Text);
            // The cut is taken after joining with Environment.NewLine, so the expected text
            // follows the platform's line break length.
            Assert.Equal(("Photos" + Environment.NewLine + "see you").Substring(0, 9) + Unlicensed, messages[2].Text);

            // The sent SMS's number matches no contact, so a contact named by the number itself is
            // made, and it comes first.
            Assert.Equal(new[] { "555 0100 777 : 555 0100 777", "Ann Lee : +1 (555) 010-0199" }, data.AllContactsInString.Split(new[] { Environment.NewLine }, StringSplitOptions.None));
            Assert.Equal(new[] { "555 0100 777", "+1 (555) 010-0199" }, data.AllContactsSelectManyPhoneNumbers.Select(c => c.PhoneNumber));
            // The received number has the same bare digits as Ann Lee's, so it gets no contact of
            // its own.
            Assert.Equal(Contact.BareNumber("+15550100199"), Contact.BareNumber(data.AllContacts.Last().PhoneNumbers.Single()));

            var withoutSms = new IpdData(Backup(), false, true, false);
            Assert.Single(withoutSms.AllMessages);
            // With these flags the address book contact is absent, and the MMS number becomes a
            // contact of its own.
            Assert.Equal(new[] { "+15550100199" }, withoutSms.AllContacts.Select(c => c.FullName));
        }

        [Fact]
        public void Messages_and_contacts_export_as_text_and_csv()
        {
            var data = new IpdData(Backup(), true, true, true);
            var txt = Path.GetTempFileName();
            data.ExportAllMessagesToTxt(txt);
            var lines = File.ReadAllLines(txt);
            Assert.EndsWith(" - To: 555 0100 777", lines[0]);
            Assert.Equal("Ok@€" + Unlicensed, lines[1]);
            Assert.Equal("", lines[2]);
            Assert.EndsWith(" - From: +15550100199", lines[3]);
            // Each message takes three lines (header, text, blank), plus one more line.
            Assert.Equal(3 * 3 + 1, lines.Length);

            var csv = Path.GetTempFileName();
            data.ExportAllMessagesToCsv(csv);
            lines = File.ReadAllLines(csv);
            Assert.Equal("ToFromString,Number,Date,Message", lines[0]);
            // The direction is quoted because it ends in a space.
            Assert.StartsWith("\"To: \",555 0100 777,", lines[1]);
            Assert.EndsWith(",Ok@€" + Unlicensed, lines[1]);
            // The MMS text holds a line break: its field is quoted across two lines.
            Assert.EndsWith(",\"Photos", lines[3]);
            Assert.Equal("se" + Unlicensed + "\"", lines[4]);

            data.ExportAllContactsToCsv(csv);
            Assert.Equal(new[] { "Name,Phone Numbers", "555 0100 777,555 0100 777", "Ann Lee,+1 (555) 010-0199" }, File.ReadAllLines(csv));
        }

        [Fact]
        public void The_report_holds_the_messages_and_filters_it_is_given()
        {
            var data = new IpdData(Backup(), true, true, true);
            // The filter "555" is given twice and must be listed once. Only sent messages pass, so
            // the received "Hello" is left out.
            var html = IpdData.NiceReport(data.AllMessages.Where(m => m.WasSent), new DateTimeOffset(2012, 1, 1, 0, 0, 0, TimeSpan.Zero), new DateTimeOffset(2013, 1, 1, 0, 0, 0, TimeSpan.Zero), new[] { "555", "555" }).AsHtml();
            Assert.Contains("<title>BerryExtract Messages</title>", html);
            Assert.Contains("<td>555 0100 777</td>", html);
            Assert.DoesNotContain("Hello", html);
            Assert.Contains("<h2>NumberFilters</h2><table><tr><th>Value</th></tr><tr><td>555</td></tr></table>", html);
        }

        [Fact]
        public void Gsm_text_decodes_the_default_alphabet_and_its_escaped_extension()
        {
            // Each 0x1B pair yields one extension character, so 13 bytes give 10 characters.
            Assert.Equal("Hi @£\n{€}Δ", SmsMessage.Gsm2String(new byte[] { 0x48, 0x69, 0x20, 0x00, 0x01, 0x0A, 0x1B, 0x28, 0x1B, 0x65, 0x1B, 0x29, 0x10 }));
            // A trailing 0x1B with no byte after it adds nothing.
            Assert.Equal("a", SmsMessage.Gsm2String(new byte[] { 0x61, 0x1B }));
        }

        [Fact]
        public void Mms_headers_are_found_by_name_and_mime_text_is_cut_from_its_part()
        {
            var file = new BackupBuilder("MMS Messages")
                .Record("MMS Messages", BackupBuilder.Field(0x33, "Date"), BackupBuilder.Field(0x34, "today"), BackupBuilder.Field(0x33, "subject"), BackupBuilder.Field(0x33, "X-Mms-Message-Size"), BackupBuilder.Field(0x34, "12"))
                .Save();
            var mms = (MmsMessage)new IpdData(file, true, true, true).Databases[0].Records.Single();
            // Names are matched ignoring case. The value is the next 0x34 field, with its NUL.
            Assert.Equal("today\0", Encoding.ASCII.GetString(mms.FindHeader("date").Single().Data));
            Assert.Equal("12\0", Encoding.ASCII.GetString(mms.FindHeader("x-mms-message-size").Single().Data));
            // "subject" is followed directly by another name, so it has no value and is not found.
            Assert.Empty(mms.FindHeader("subject"));

            // The text is what follows the transfer encoding, up to the blank line.
            Assert.Equal("See you", mms.GetSimpleTextFromMime("\0Content-Type\0text/plain\0Content-Transfer-Encoding\07bit\0See you\r\n\r\n\x10--boundary"));
            // A non-text part gives an empty string, not null.
            Assert.Equal("", mms.GetSimpleTextFromMime("\0Content-Type\0image/jpeg\0"));
        }
    }
}
