using System;
using System.Linq;

namespace BerryExtract.Data
{
    public static class BlackBerryInfo
    {
        /// <summary>
        /// The database a backup names: its name without spaces and dashes, '/' read as '_'
        /// ("Address Book - All" is AddressBookAll, "S/MIME Options" is S_MIMEOptions), any case.
        /// A name that is none of them is ZZZInvalid.
        /// </summary>
        public static BBDatabase StringToBBDatabase(string name)
        {
            var key = new string((name ?? "").Where(c => c != ' ' && c != '-').Select(c => c == '/' ? '_' : c).ToArray());
            return Enum.GetNames(typeof(BBDatabase))
                .Where(n => string.Equals(n, key, StringComparison.OrdinalIgnoreCase))
                .Select(n => (BBDatabase)Enum.Parse(typeof(BBDatabase), n))
                .FirstOrDefault();
        }
    }
}
