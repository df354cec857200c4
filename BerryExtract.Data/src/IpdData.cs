/*
 * Loads a BlackBerry backup into an array of IpdDatabase objects indexed by database id, either
 * from one IPD stream or from a BBB package of per-database files, then exposes the SMS, MMS and
 * contacts databases and exports their contents. The constructor stores the three flags before
 * loading because the IPD-stream loader reads them while it walks the records. Both loaders finish
 * by passing the SMS database and then the MMS database to the contacts database so it can
 * generate dummy contacts. The message and contact views are recomputed from the current Databases
 * array on every read, and the export methods read through those same views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Pleasant;
using Pleasant.Data;
using Pleasant.Extensions;

using Pleasant.Reporting;
using Pleasant.Core;
using Pleasant.Security.Wpf;
using System.Reflection;

namespace BerryExtract.Data
{
    public class IpdData
    {
        #region Constructors and Data Members

        /// <summary>
        /// Only the IPD-stream loader reads these flags, to skip records of unwanted databases. The
        /// per-database BBB loader reads every SMS, MMS and contacts file whatever the flags say.
        /// </summary>
        private bool _doSMS { get; set; }
        private bool _doMMS { get; set; }
        private bool _doContacts { get; set; }

        /// <summary>
        /// The format is chosen by the extension alone: ".bbb" in any letter case goes through
        /// BbbFile, and anything else is opened as an IPD stream.
        /// </summary>
        public IpdData(string fileName, bool doSMS, bool doMMS, bool doContacts)
        {
            _doSMS = doSMS;
            _doMMS = doMMS;
            _doContacts = doContacts;

            // BlackBerry 7.0 and later export *.bbb files
            if (fileName.EndsWith(".bbb", true, System.Globalization.CultureInfo.CurrentCulture))
            {
                // The BbbFile is disposed when this block ends, so loading from it has to finish
                // inside the block.
                using (var bbb = new BbbFile(fileName))
                {
                    // An Unknown version and any exception thrown while reading Version are both
                    // rethrown with one user-facing message, and the cause is kept as the inner
                    // exception.
                    try
                    {
                        if (bbb.Version == BbbFile.BbbFileType.Unknown)
                            throw new Exception("Unknown *.BBB file type or format");
                    }
                    catch (Exception e)
                    {
                        throw new Exception(
                            "There was a problem reading the BlackBerry Backup file (*.BBB). Please be sure to use backup files created with the BlackBerry Desktop Manager 7. See our help documentation for instructions.",
                            e);
                    }

                    // If BBB is actually IPD file
                    if (bbb.Version == BbbFile.BbbFileType.Ipd7)
                    {
                        this.LoadFile(bbb.IpdFile);
                    }
                    else
                    {
                        // Any other known BBB version is loaded file by file from the package's
                        // dat file list.
                        this.LoadFile(bbb);
                    }
                }
            }
            else
            {
                this.LoadFile(fileName);
            }
        }

        // Convenient Accessors for special databases
        public IpdDatabase SmsMessagesDatabase
        {
            get
            {
                // SingleOrDefault throws if two databases share this name. When none matches, a
                // new database with id -1 and the expected name is returned instead of null, so
                // callers such as AllMessages can read its Records directly.
                return
                    Databases.SingleOrDefault(db => db.Name == BBDatabase.SMSMessages)
                    ?? new IpdDatabase(-1, BBDatabase.SMSMessages);
            }
        }
        public IpdDatabase MmsMessagesDatabase
        {
            get
            {
                // Same fallback as the SMS accessor, here for MMS.
                return
                    Databases.SingleOrDefault(db => db.Name == BBDatabase.MMSMessages)
                    ?? new IpdDatabase(-1, BBDatabase.MMSMessages);
            }
        }
        public IpdDatabase ContactsDatabase
        {
            get
            {
                // Same fallback, for the contacts database.
                return
                    Databases.SingleOrDefault(db => db.Name == BBDatabase.AddressBookAll)
                    ?? new IpdDatabase(-1, BBDatabase.AddressBookAll);
            }
        }

        // Convenient Accessors for enumerating over all messages of a particular type
        public IEnumerable<Contact> AllContacts
        {
            get
            {
                // The query is re-run on each read and sorted by FullName. Cast throws if the
                // contacts database holds any record that is not a Contact.
                return from c in ContactsDatabase.Records.Cast<Contact>() orderby c.FullName select c;
            }
        }
        public IEnumerable<ContactSelectManyPhoneNumbersView> AllContactsSelectManyPhoneNumbers
        {
            get
            {
                // Builds a materialized list with one row per phone number: a contact with three
                // numbers gives three rows that share its FullName, and a contact with no numbers
                // gives no row.
                List<ContactSelectManyPhoneNumbersView> all = new List<ContactSelectManyPhoneNumbersView>();
                var ordered = from c in ContactsDatabase.Records.Cast<Contact>() orderby c.FullName select c;
                foreach (Contact c in ordered)
                {
                    foreach (string phone in c.PhoneNumbers)
                    {
                        all.Add(new ContactSelectManyPhoneNumbersView(c.FullName, phone));
                    }
                }
                return all;
            }
        }
        /// <summary>
        /// Lists only first phone number.  Use for backwards compatibility.
        /// </summary>
        public string AllContactsInString
        {
            get
            {
                // A contact with no phone number produces "Name : ", because FirstOrDefault
                // returns null and string concatenation treats null as empty.
                return AllContacts.Select(c => c.FullName + " : " + c.PhoneNumbers.FirstOrDefault()).StringJoin(Environment.NewLine);
            }
        }

        public IEnumerable<IMessage> AllMessages
        {
            get
            {
                // SMS records come before MMS records in the concatenation. Sorting by the
                // nullable Date puts undated messages before all dated ones. OrderBy is stable, so
                // messages with equal dates keep their SMS-before-MMS order.
                return
                    (from m in SmsMessagesDatabase.Records.Cast<IMessage>().Concat(MmsMessagesDatabase.Records.Cast<IMessage>()) orderby m.Date select m);
            }
        }
        public bool AnyMessages
        {
            get{ return AllMessages != null && AllMessages.Any(); }
        }

        /// <summary>
        /// Only the IPD-stream loader assigns this; the per-database BBB loader leaves it unset.
        /// </summary>
        public IpdFileHeader FileHeader { get; protected set; }
        /// <summary>
        /// In both loaders the array index equals the database id, and code throughout this class
        /// indexes the array by id.
        /// </summary>
        public IpdDatabase[] Databases { get; protected set; }

        #endregion

        #region Parsing

        /// <summary>
        /// Reads the whole file into memory and expects this layout: the header, a zero separator
        /// byte, DatabaseCount name entries whose order defines the ids 0 to DatabaseCount-1, and
        /// then a run of records, each tagged with one of those ids.
        /// </summary>
        private void LoadFile(string fileName)
        {
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            using (var bytes = stream.ReadToMemoryStream())
            {
                this.FileHeader = new IpdFileHeader(bytes);

                // A nonzero separator is reported with the same user message as other IPD read
                // errors.
                try
                {
                    if (bytes.ReadByte() != 0)
                        throw new Exception("Database name separator is not 00");
                }
                catch (Exception e)
                {
                    throw new Exception(
                        "There was a problem reading the BlackBerry IPD backup file. Please be sure to use backup files created by the BlackBerry Desktop Manager. See our help documentation for instructions.",
                        e);
                }

                // The array is sized from the header. It grows by one slot later if no contacts
                // database was named.
                Databases = new IpdDatabase[FileHeader.DatabaseCount];

                //read in the database names
                int smsId = -1;
                // These ids stay -1 when the file names no such database. If a name is repeated,
                // the id of its last occurrence wins.
                int mmsId = -1;
                int contactsId = -1;
                for (int index = 0; index < this.FileHeader.DatabaseCount; index++)
                {
                    var dName = new IpdDatabaseName(bytes);

                    // The three special types get their own database subclasses; every other name
                    // gets a plain IpdDatabase.
                    var bbType = BlackBerryInfo.StringToBBDatabase(dName.Name);
                    switch (bbType)
                    {
                        case BBDatabase.MMSMessages:
                            Databases[index] = new MmsMessagesDatabase(index, bbType);
                            mmsId = index;
                            break;
                        case BBDatabase.AddressBookAll:
                            Databases[index] = new ContactsDatabase(index, bbType);
                            contactsId = index;
                            break;
                        case BBDatabase.SMSMessages:
                            Databases[index] = new SmsMessagesDatabase(index, bbType);
                            smsId = index;
                            break;
                        default:
                            Databases[index] = new IpdDatabase(index, bbType);
                            break;
                    }
                }

                // The loop reads records until the stream ends or GetDatabaseId returns -1.
                while (bytes.Position < bytes.Length)
                {
                    int dbId = IpdDatabaseRecord.GetDatabaseId(bytes);
                    if (dbId == -1)
                        break;

                    // A skipped record is still constructed, with id -1, so the stream moves past
                    // its bytes before the next GetDatabaseId, and the object is discarded. For
                    // example, with doSMS false and smsId 3, every record tagged 3 is read and
                    // dropped.
                    if (dbId == smsId && !_doSMS)
                    {
                        new IpdDatabaseRecord(-1, bytes);
                        continue;
                    }

                    if (dbId == mmsId && !_doMMS)
                    {
                        new IpdDatabaseRecord(-1, bytes);
                        continue;
                    }

                    if (dbId == contactsId && !_doContacts)
                    {
                        new IpdDatabaseRecord(-1, bytes);
                        continue;
                    }

                    // Ids outside the named range are consumed in the same way rather than used as
                    // an array index.
                    if (dbId < 0 || dbId >= Databases.Length)
                    {
                        new IpdDatabaseRecord(-1, bytes);
                        continue;
                    }

                    Databases[dbId].AddRecord(bytes);
                }

                //Create a contact data if it does not already exist
                if (contactsId == -1)
                {
                    // The old databases are copied by their Id, which matches their old index
                    // because ids were taken from the loop index. The new contacts database takes
                    // the last slot; for example, 5 databases become an array of 6 with contacts
                    // at index 5.
                    IpdDatabase[] newDatabases = Databases;
                    Databases = new IpdDatabase[newDatabases.Length + 1];
                    foreach (IpdDatabase db1 in newDatabases)
                        Databases[db1.Id] = db1;
                    Databases[Databases.Length - 1] = new ContactsDatabase(Databases.Length - 1, BBDatabase.AddressBookAll);

                    contactsId = Databases.Length - 1;
                }

                // SMS dummy contacts are generated before MMS ones. The slot is always a
                // ContactsDatabase at this point, since contactsId is only ever set where one is
                // created.
                if (smsId != -1)
                {
                    if (Databases[contactsId] is ContactsDatabase)
                    {
                        (Databases[contactsId] as ContactsDatabase).GenerateDummyContactsFromMessages(Databases[smsId]);
                    }
                }

                if (mmsId != -1)
                {
                    if (Databases[contactsId] is ContactsDatabase)
                    {
                        (Databases[contactsId] as ContactsDatabase).GenerateDummyContactsFromMessages(Databases[mmsId]);
                    }
                }
            }
        }

        /// <summary>
        /// Builds an array with one more slot than the dat file list and places each database at
        /// its DatabaseId, so every DatabaseId must lie between 0 and the list length. Only SMS,
        /// MMS and contacts files are read; every other type becomes an empty placeholder.
        /// </summary>
        private void LoadFile(BbbFile fileHandler)
        {
            ContactsDatabase contactsDatabase = null;
            SmsMessagesDatabase msgSMS = null;
            MmsMessagesDatabase msgMMS = null;

            Databases = new IpdDatabase[fileHandler.DatFileList.Length + 1];

            foreach (var datFile in fileHandler.DatFileList)
            {
                var bbType = datFile.DatabaseType;
                switch (bbType)
                {
                    case BBDatabase.MMSMessages:
                        msgMMS = new MmsMessagesDatabase(datFile.DatabaseId, datFile.DatabaseType);
                        Databases[datFile.DatabaseId] = msgMMS;
                        // The database has to be stored in Databases before ReadDatFile runs,
                        // because ReadDatFile adds records through that slot.
                        this.ReadDatFile(datFile);
                        break;
                    case BBDatabase.AddressBookAll:
                        contactsDatabase = new ContactsDatabase(datFile.DatabaseId, datFile.DatabaseType);
                        Databases[datFile.DatabaseId] = contactsDatabase;
                        this.ReadDatFile(datFile);
                        break;
                    case BBDatabase.SMSMessages:
                        msgSMS = new SmsMessagesDatabase(datFile.DatabaseId, datFile.DatabaseType);
                        Databases[datFile.DatabaseId] = msgSMS;
                        this.ReadDatFile(datFile);
                        break;
                    default:
                        Databases[datFile.DatabaseId] = new IpdDatabase(datFile.DatabaseId, datFile.DatabaseType);
                        break;
                }
            }

            // Slot 0 gets a placeholder. It is an invalid-type database when a contacts file
            // exists; otherwise it is a new empty contacts database, which still receives the
            // dummy contacts generated below.
            if (contactsDatabase != null)
                Databases[0] = new IpdDatabase(0, BBDatabase.ZZZInvalid);
            else
            {
                contactsDatabase = new ContactsDatabase(0, BBDatabase.AddressBookAll);
                Databases[0] = contactsDatabase;
            }

            if (msgSMS != null)
            {
                contactsDatabase.GenerateDummyContactsFromMessages(msgSMS);
            }

            if (msgMMS != null)
            {
                contactsDatabase.GenerateDummyContactsFromMessages(msgMMS);
            }
        }

        /// <summary>
        /// Each dat file is read as its own IPD stream: its header is parsed and discarded, then
        /// the code requires a zero separator and a single name that maps to the type the manifest
        /// declared. Exactly RecordCount records are then read, and any record tagged with another
        /// id is consumed and dropped.
        /// </summary>
        private void ReadDatFile(DatFileInfo datInfo)
        {
            //Dummy databases have an id of 0.
            if (datInfo.DatabaseId <= 0)
                return;

            using (var stream = new FileStream(datInfo.FileName, FileMode.Open, FileAccess.Read))
            using (var bytes = stream.ReadToMemoryStream())
            {
                new IpdFileHeader(bytes);

                try
                {
                    if (bytes.ReadByte() != 0)
                        throw new Exception("Database name separator is not 00");

                    var dbName = new IpdDatabaseName(bytes);
                    if (BlackBerryInfo.StringToBBDatabase(dbName.Name) != datInfo.DatabaseType)
                        throw new Exception("Database name does not match expected type - Malformed XML manifest");
                }
                catch (Exception e)
                {
                    throw new Exception(
                        "There was a problem reading the BlackBerry Backup file (*.BBB). Please be sure to use backup files created with the BlackBerry Desktop Manager 7. See our help documentation for instructions.",
                        e);
                }

                for (int idx = 0; idx < datInfo.RecordCount; idx++)
                {
                    int dbId = IpdDatabaseRecord.GetDatabaseId(bytes);
                    if (dbId == datInfo.DatabaseId)
                        Databases[datInfo.DatabaseId].AddRecord(bytes);
                    else
                        new IpdDatabaseRecord(-1, bytes);
                }
            }
        }

        #endregion

        #region Export

        public void ExportAllMessagesToCsv(string fileName)
        {
            // With EnforceCsvColumnAttribute set, LINQtoCSV writes only members marked with its
            // CsvColumn attribute. Rows follow the AllMessages order.
            var csv = new LINQtoCSV.CsvContext();
            csv.Write(this.AllMessages, fileName,
                      new LINQtoCSV.CsvFileDescription
                      {
                          EnforceCsvColumnAttribute = true
                      });
        }
        public void ExportAllMessagesToTxt(string fileName)
        {
            using (var fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            using (var sw = new StreamWriter(fs))
            {
                foreach (var message in AllMessages)
                {
                    // Each message becomes a heading line such as "date - To: number1, number2",
                    // then its text with line feeds written as CR LF, then a blank line.
                    sw.WriteLine(String.Format("{0} - {1}{2}",
                        message.Date, message.ToFromString, message.NumberOneLine));
                    sw.WriteLine(message.Text.Replace("\n", "\r\n"));
                    sw.WriteLine();
                }
            }
        }

        /// <summary>
        /// Builds a report from the NiceReport.mrt resource embedded in this assembly. It registers
        /// the messages, the start and end bounds together as DateFilters, and the included numbers
        /// with duplicates removed.
        /// </summary>
        public static ReportManager NiceReport(IEnumerable<IMessage> messages, DateTimeOffset dateTimeStart, DateTimeOffset dateTimeEnd, IList<string> includedNumbers)
        {
            var manager = ReportManager.Create(null, Assembly.GetExecutingAssembly().GetManifestResourceStream("BerryExtract.Data.NiceReport.mrt"));
            manager.RegData("AllMessages", messages);
            manager.RegData("DateFilters", new d<DateTimeOffset, DateTimeOffset>(dateTimeStart, dateTimeEnd));
            manager.RegData("NumberFilters", includedNumbers.Distinct());

            return manager;
        }

        /// <summary>
        /// Uses the same CSV settings as the message export, with rows in FullName order.
        /// </summary>
        public void ExportAllContactsToCsv(string fileName)
        {
            var csv = new LINQtoCSV.CsvContext();
            csv.Write(AllContacts, fileName,
                      new LINQtoCSV.CsvFileDescription
                      {
                          EnforceCsvColumnAttribute = true
                      });
        }

        #endregion
    }
}
