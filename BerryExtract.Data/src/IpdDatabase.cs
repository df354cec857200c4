using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BerryExtract.Data
{
    /// <summary>A database of the backup, with the records read for it.</summary>
    public class IpdDatabase
    {
        public IpdDatabase(int id, BBDatabase name)
        {
            Id = id;
            Name = name;
            Records = new List<IpdDatabaseRecord>();
        }

        #region Data Members

        /// <summary>The database's index in the file's list of names; records name it.</summary>
        public int Id { get; protected set; }
        public BBDatabase Name { get; protected set; }
        public List<IpdDatabaseRecord> Records { get; protected set; }

        #endregion

        /// <summary>Reads the next record of this database; its database id has been read.</summary>
        public virtual void AddRecord(Stream stream)
        {
            Records.Add(new IpdDatabaseRecord(Id, stream));
        }
    }

    public class SmsMessagesDatabase : IpdDatabase
    {
        public SmsMessagesDatabase(int id, BBDatabase name) : base(id, name) { }

        public override void AddRecord(Stream stream)
        {
            Records.Add(new SmsMessage(Id, stream));
        }
    }

    public class MmsMessagesDatabase : IpdDatabase
    {
        public MmsMessagesDatabase(int id, BBDatabase name) : base(id, name) { }

        public override void AddRecord(Stream stream)
        {
            Records.Add(new MmsMessage(Id, stream));
        }
    }

    public class ContactsDatabase : IpdDatabase
    {
        public ContactsDatabase(int id, BBDatabase name) : base(id, name) { }

        public override void AddRecord(Stream stream)
        {
            Records.Add(new Contact(Id, stream));
        }

        /// <summary>
        /// Adds a contact, named by its number, for each number of the messages that no contact
        /// has (numbers compared bare), so that every correspondent can be picked in the filter.
        /// </summary>
        public void GenerateDummyContactsFromMessages(IpdDatabase messages)
        {
            var known = new HashSet<string>(Records.Cast<Contact>().SelectMany(c => c.PhoneNumbers).Select(Contact.BareNumber));
            foreach (var number in messages.Records.Cast<IMessage>().SelectMany(m => m.Numbers))
            {
                if (known.Add(Contact.BareNumber(number)) && !string.IsNullOrEmpty(number))
                {
                    Records.Add(new Contact(Id, number, number));
                }
            }
        }
    }
}
