using System.Collections.Generic;
using System.IO;
using System.Linq;
using LINQtoCSV;
using Pleasant.Extensions;

namespace BerryExtract.Data
{
    /// <summary>
    /// A record of the address book. Its name is in the name fields (type 0x20: first name, then
    /// last name); its numbers are in the phone fields (0x02 phone, 0x06 work, 0x07 home,
    /// 0x08 mobile, 0x10 and 0x11 second work and home, 0x12 other, 0x13 second mobile).
    /// </summary>
    public class Contact : IpdDatabaseRecord
    {
        private const int NameField = 0x20;
        private static readonly int[] PhoneFields = { 0x02, 0x06, 0x07, 0x08, 0x10, 0x11, 0x12, 0x13 };

        public Contact(int databaseId, Stream stream)
            : base(databaseId, stream)
        {
            FullName = Fields.Where(f => f.Type == NameField).Select(FieldText).WhereNotNullOrEmpty().StringJoin(" ");
            PhoneNumbers = Fields.Where(f => PhoneFields.Contains(f.Type)).Select(FieldText).WhereNotNullOrEmpty().ToList();
        }

        /// <summary>A contact the program makes, e.g. for a number that only messages have.</summary>
        public Contact(int databaseId, string fullName, string phoneNumber)
            : base(databaseId)
        {
            FullName = fullName;
            PhoneNumbers = new[] { phoneNumber };
        }

        [CsvColumn(Name = "Name", FieldIndex = 1)]
        public string FullName { get; private set; }

        public IEnumerable<string> PhoneNumbers { get; private set; }

        [CsvColumn(Name = "Phone Numbers", FieldIndex = 2)]
        public string PhoneNumbersOneLine
        {
            get { return PhoneNumbers.StringJoin(", "); }
        }

        /// <summary>
        /// The digits of a number, so that differently written forms of one number ("+1 (555)
        /// 010-0199", "15550100199") compare equal.
        /// </summary>
        public static string BareNumber(string number)
        {
            return number == null ? null : new string(number.Where(char.IsDigit).ToArray());
        }

        private static string FieldText(IpdDatabaseField field)
        {
            return field.Data.ToString8859().Replace("\0", "").Trim();
        }
    }

    /// <summary>One phone number of a contact, as the contact filter lists them.</summary>
    public class ContactSelectManyPhoneNumbersView
    {
        public ContactSelectManyPhoneNumbersView(string fullName, string phoneNumber)
        {
            FullName = fullName;
            PhoneNumber = phoneNumber;
        }

        public string FullName { get; private set; }
        public string PhoneNumber { get; private set; }
    }
}
