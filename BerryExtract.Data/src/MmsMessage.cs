/*
 * Interprets a stored MMS record as a message. The base record supplies an ordered Fields list,
 * and a map built once in the constructor groups those fields by type code or by header name.
 * Header values come from pairing each 0x33 name field with the 0x34 field directly after it. The
 * message-type header decides whether the message was sent, which in turn picks the address fields
 * and how the body is cut out of the data field. Text joins subject, body and an attachment note,
 * and shortens the result for unregistered users.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

using Pleasant;
using Pleasant.Collections;
using Pleasant.Core;
using Pleasant.Extensions;
using Pleasant.Security.Wpf;

namespace BerryExtract.Data
{
    public class MmsMessage : IpdDatabaseRecord, IMessage
    {
        public MmsMessage(int databaseId, Stream stream)
            : base(databaseId, stream)
        {
            // The base constructor has already parsed Fields. The header entries are arrays fixed
            // at this point, while the type-code entries are deferred Where queries that are
            // evaluated each time they are read.
            _FieldMap = new Dictionary<string, IEnumerable<IpdDatabaseField>>
                                {
                                    { "Type", FindHeader("x-mms-message-type") },
                                    { "Date", FindHeader("date") },
                                    { "BinaryDate", Fields.Where(f => f.Type == 0x32) },
                                    { "From", Fields.Where(f => f.Type == 0x71) },
                                    { "To", Fields.Where(f => f.Type == 0x72) },
                                    { "x-mms-message-size", FindHeader("x-mms-message-size") },
                                    { "Subject", FindHeader("Subject") },
                                    { "data", Fields.Where(f => f.Type == 0x68) },
                                    { "extradata", Fields.Where(f => f.Type == 0x69) },
                                };
        }

        readonly Dictionary<string, IEnumerable<IpdDatabaseField>> _FieldMap;

        /// <summary>
        /// Matching is a case-insensitive prefix test on the name field's text, so "date" also
        /// matches a name beginning with "date-x". A name with no 0x34 field right after it adds
        /// nothing. IndexOf locates the matched field by reference.
        /// </summary>
        public IpdDatabaseField[] FindHeader(string name)
        {
            List<IpdDatabaseField> fields = new List<IpdDatabaseField>();
            IEnumerable<IpdDatabaseField> matches = Fields.Where(f => f.Type == 0x33 &&
                                                                        f.Data.ToString8859().ToLower().StartsWith(name.ToLower()));
            foreach (IpdDatabaseField field in matches)
            {
                int index = this.Fields.IndexOf(field);
                if ((index + 1) < this.Fields.Count && (Fields[index + 1].Type == 0x34))
                    fields.Add(Fields[index + 1]);
            }
            return fields.ToArray();
        }

        public bool WasSent
        {
            get
            {
                // With no type header the message counts as sent. Otherwise the header text is
                // parsed as a decimal integer, and int.Parse throws on anything else; only the
                // value 0x82 marks the message as received.
                if (!_FieldMap["Type"].Any())
                    return true;

                return (int.Parse(_FieldMap["Type"].First().Data.ToString8859()) != 0x82);
            }
        }

        public string ToFromString
        {
            get
            {
                if (WasSent)
                    return "To: "; //if this is sent message, we're looking for the person this was to
                return "From: "; //if this is a recieved message, we're looking for the person this was from.
            }
        }

        public DateTime? Date
        {
            get
            {
                // Uses the first 0x32 field, read as a long count of milliseconds, divided by 1000
                // into Unix seconds and truncated to int; for example, 1300000000999 becomes
                // 1300000000. First throws if the record has no such field.
                int unixTime = (int)(CoreConvert.GetLong(_FieldMap["BinaryDate"].First().Data, 0, false) / 1000);
                return CoreConvert.UnixTimestampToDateTime(unixTime).ToLocalTime();
            }
        }

        #region From and To

        public IEnumerable<string> Numbers
        {
            get
            {
                // A sent message lists its recipients and a received one its sender. NUL
                // characters are removed before filtering.
                var fields = WasSent ? _FieldMap["To"] : _FieldMap["From"];
                return fields.Select(f => StripExtraChars(f.Data.ToString8859().Replace("\0", "")));
            }
        }
        
        /// <summary>
        /// Number puts each address on its own line; NumberOneLine joins them with ", " for the
        /// single-line text export.
        /// </summary>
        public string Number
        {
            get
            {
                return Numbers.StringJoin(Environment.NewLine);
            }
        }
        public string NumberOneLine
        {
            get
            {
                return Numbers.StringJoin(", ");
            }
        }

        /// <summary>
        /// Keeps letters, digits, space and the characters # * ( ) . - +, so "+1 (555)\t12" becomes
        /// "+1 (555)12".
        /// </summary>
        private static string StripExtraChars(IEnumerable<char> numberWithExtraChars)
        {
            string number = "";
            foreach (char c in numberWithExtraChars)
            {
                if (Char.IsLetterOrDigit(c) || c == '#' || c == '*' || c == '(' || c == ')' || c == '.' || c == '-' || c == '+' || c == ' ')
                    number += c;
            }
            return number;
        }
        #endregion

        /// <summary>
        /// IsMime and MimeHasAttachment lowercase the text and require the header name to be
        /// bounded by NUL on both sides.
        /// </summary>
        public bool IsMime(string text)
        {
            return text.ToLower().Contains("\0mime-version\0");
        }
        /// <summary>
        /// The marker is "Content-Transfer-Encoding", NUL, "7bit", NUL, since each \0 is a single
        /// NUL character. The text after the first marker, up to the first 0x10 character, is kept
        /// without its last four characters. If fewer than four remain, Remove throws, and the try
        /// block in Text catches it.
        /// </summary>
        public string GetSimpleTextFromMime(string main)
        {
            if (main.Contains("Content-Transfer-Encoding\07bit\0"))
            {
                main = main.Substring( main.IndexOf("Content-Transfer-Encoding\07bit\0") + "Content-Transfer-Encoding\07bit\0".Length);
                //We obviously can't decode more...
                main = main.Split('\x10')[0];
                main = main.Remove(main.Length - 4);
                return main;
            }

            //Otherwise return empty string -- not simple text
            return "";
        }
        
        public bool MimeHasAttachment(string text)
        {
            return text.ToLower().Contains("\0content-disposition\0");
        }

        public bool RecordHasAttachment
        {
            get
            {
                // True when any data field's MIME text has a content-disposition header, or when
                // the record has any 0x69 field.
                return _FieldMap["data"].Select(f => MimeHasAttachment(f.Data.ToString8859())).Where(hasAttach => hasAttach).Any()
                    || _FieldMap["extradata"].Any();
            }
        }

        public string Text
        {
            get
            {
                try
                {
                    // Each read of Text adds this handler, so a change in registration state
                    // raises a Text change notification and bound views can switch between the
                    // shortened and the full text.
                    RegistrationHandler.Instance.PropertyChanged += this.RegistrationInstance_PropertyChanged;

                    var text = new List<string>();

                    if (_FieldMap["Subject"].Any())
                    {
                        string subject = _FieldMap["Subject"].First().Data.ToString8859().Replace("\0", "");
                        if (!string.IsNullOrEmpty(subject))
                            text.Add(subject);
                    }

                    if (_FieldMap["data"].Any())
                    {
                        string main;
                        if (WasSent)
                        {
                            // For sent messages the body is the last NUL-separated piece of the
                            // data field, minus its first two characters.
                            string[] split = _FieldMap["data"].First().Data.ToString8859().Split('\0');
                            string last = split.Last();
                            main = last.Substring(Math.Min(last.Length, 2));
                        }
                        else
                        {
                            // For received messages the size header gives a length. It is adjusted
                            // first by the carriage returns and then by the line feeds counted in
                            // Last(length) of the data text, each step subtracting the count minus
                            // one. A tail with one of each keeps the size, and a tail with none
                            // adds two, so 10 becomes 12.
                            int length = int.Parse(_FieldMap["x-mms-message-size"].First().Data.ToString8859());
                            length -= _FieldMap["data"].First().Data.ToString8859().Last(length).CountOccurrences('\r') - 1;
                            length -= _FieldMap["data"].First().Data.ToString8859().Last(length).CountOccurrences('\n') - 1;

                            main = _FieldMap["data"].First().Data.ToString8859().Last(length);

                            //List of encoding problem ASCII terms found in the data area
                            byte[][] dataProblemEncodings = new byte[][] { new byte[] { 0x8f, 0x80, 0x86, 0x81, 0x84, 0x83 },
                                                                           new byte[] { 0x8f, 0x81, 0x86, 0x81, 0x84, 0x83 },
                                                                           new byte[] { 0x8f, 0x81, 0x90, 0x81, 0x86, 0x81, 0x84, 0x03, 0x83, 0x81, 0xea} };

                            //Remove encoding problem terms before any further processing
                            string rawMain = _FieldMap["data"].First().Data.ToString8859().Split('\0').Last();
                            // rawMain is the last NUL-separated piece of the data with each listed
                            // byte sequence removed.
                            foreach (var eprob in dataProblemEncodings)
                                rawMain = rawMain.Replace(eprob.ToString8859(), "");

                            //Checking encoding issues
                            if (!this.IsMime(_FieldMap["data"].First().Data.ToString8859()))
                            {
                                // For data that is not MIME, main ends up equal to rawMain either
                                // way, so the size-based cut is kept only for MIME data.
                                if (main != rawMain)
                                {
                                    main = rawMain;
                                }
                            }
                        }

                        //If MIME, find the text of the message, otherwise just plain text.
                        string mime = (this.IsMime(main) ? this.GetSimpleTextFromMime(main) : main);
                        // A MIME body without the 7bit marker yields an empty string and is left
                        // out.
                        if (!string.IsNullOrEmpty(mime))
                            text.Add(mime);
                    }

                    if (this.RecordHasAttachment)
                        text.Add("(attached multimedia)");

                    var fullText = text.StringJoin(Environment.NewLine);

                    // Unregistered users get the first nine characters followed by the purchase
                    // notice; for example, "Hello there" becomes "Hello the... (Purchase a license
                    // to see the full message)".
                    string returnvalue = (RegistrationHandler.Instance.IsRegistered ? fullText : fullText.Substring(0, Math.Min(9, fullText.Length)) + "... (Purchase a license to see the full message)");
                    return returnvalue;
                }
                catch (Exception e)
                {
                    // Any failure returns this fallback. If a Subject header exists, up to 20 of
                    // its characters are appended and also sent with the exception through
                    // AutoFeedback. If there is no Subject, First throws inside the inner try, the
                    // empty catch swallows it, and the plain message is returned.
                    string unknownMessage = "Berry Extract Error: An error occurred while attempting to parse the text of this message.";
                    try
                    {
                        int dataLength = _FieldMap["Subject"].First().Data.ToString8859().Length;
                        if (dataLength > 0)
                            unknownMessage += " First " + Math.Min(20, dataLength) + " characters:" + _FieldMap["Subject"].First().Data.ToString8859().Substring(0, Math.Min(20, dataLength));

                        AutoFeedback.Client.AutoFeedbackSender.SendError(e.ToString()
                            + Environment.NewLine
                            + _FieldMap["Subject"].First().Data.ToString8859().Substring(0, Math.Min(20, dataLength)));
                    }
                    catch { }
                    return unknownMessage;
                }
            }
        }

        private void RegistrationInstance_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.NotifyPropertyChanged("Text");
        }
    }
}
