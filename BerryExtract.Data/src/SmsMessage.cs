/*
 * Reads an SMS record from a database stream and exposes it as an IMessage. The base record
 * supplies typed fields, which the constructor groups by type code into a name-keyed map. Each
 * property then decodes its field on demand: the direction flag and timestamp come from the date
 * field, phone numbers are ASCII text with stray characters filtered out, and the body is decoded
 * from GSM 7-bit codes. The body is shortened unless the registration check passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using LINQtoCSV;
using Pleasant.Extensions;
using Pleasant.Security.Wpf;


namespace BerryExtract.Data
{
	public class SmsMessage : IpdDatabaseRecord, IMessage
	{
		// Maps field names to IpdDatabaseField's
		readonly Dictionary<string, IEnumerable<IpdDatabaseField>> _FieldMap;


		public SmsMessage(int databaseId, Stream stream)
			: base(databaseId, stream)
		{
			// The Where queries are deferred, so each lookup filters Fields again; an absent type
			// yields an empty sequence, not a missing key.
			_FieldMap = new Dictionary<string, IEnumerable<IpdDatabaseField>>
            {
                { "Date",       Fields.Where(f => f.Type == 1) },
                { "Number",     Fields.Where(f => f.Type == 2) },
                { "GsmText",    Fields.Where(f => f.Type == 4) },
            };
		}


		public bool WasSent	// If not send, it was received
		{
			get
			{
				// Throws if the record has no type-1 field or its data is empty. A first byte of
				// zero means sent.
				byte wasSent = _FieldMap["Date"].First().Data[0];
				return Convert.ToBoolean(wasSent) == false;
			}
		}


		public DateTime? Date
		{
			get
			{
				// Reads a long from byte 13 of the date field, treated as Java milliseconds since
				// 1970 UTC. Always returns a value, never null.
				var fileTime = Pleasant.Core.CoreConvert.GetLong(_FieldMap["Date"].First().Data, 13, false);
                return new DateTime(Java2DotNetTicks(fileTime), DateTimeKind.Utc).ToLocalTime();
			}
		}


		public string ToFromString
		{
			get { return WasSent ? "To: " : "From: "; }
		}

        public IEnumerable<string> Numbers
        {
            get
            {
                if (_FieldMap["Number"] == null)
                return new string[0];

                // Each type-2 field gives one number. The ASCII decoding turns bytes above 127
                // into '?', which StripExtraChars then drops.
                return _FieldMap["Number"].Select(f => StripExtraChars(Encoding.ASCII.GetString(f.Data)));
            }
        }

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


		static string StripExtraChars(IEnumerable<char> numberWithExtraChars)
		{
			string cleanedUpString = "";
			foreach (char c in numberWithExtraChars)
			{
				// Keeps letters, digits and dialing punctuation. For example, "+1 (555)\0x"
				// becomes "+1 (555)x".
				if (char.IsLetterOrDigit(c) || c == '#' || c == '*' || c == '(' || c == ')' || c == '.' || c == '-' || c == '+' || c == ' ')
					cleanedUpString += c;
			}

			return cleanedUpString;
		}


		public string Text
		{
			get
			{
				// Returns empty when there is no type-4 field. When not registered, it keeps at
				// most 5 decoded characters plus a notice; Math.Min stops Substring from throwing
				// on shorter texts.
				return this.Getter(() => Text, () => (_FieldMap.ContainsKey("GsmText")
                                                            && _FieldMap["GsmText"].Any())
                                                        ? RegistrationHandler.Instance.IsRegistered
																? Gsm2String(_FieldMap["GsmText"].First().Data)	// Full text if registered
																: Gsm2String(_FieldMap["GsmText"].First().Data).Substring(0, Math.Min(5, Gsm2String(_FieldMap["GsmText"].First().Data).Length)) + "... (Purchase a license to see the full message)"
														: string.Empty);
			}
		}
        
		private static long Java2DotNetTicks(long ticks) // .net core ticks == javaticks * 10000 + 621355968000000000L
		{
			// Scales milliseconds to 100 ns ticks and adds the tick count of 1970-01-01. For
			// example, 1000 ms gives 621355968010000000.
			return ticks*10000L + 621355968000000000L;
		}


        // The encoding tables used to convert from GSM to string.
        public static string Gsm2String(byte[] gsmData)
        {
            // GSM 7 bit Default Alphabet (maps GSM char to unicode char)
            string gsm7BitAlpha = "";
            gsm7BitAlpha = gsm7BitAlpha + "@£$¥èéùìòÇ\nØø\rÅå";				// Row 0-1
            gsm7BitAlpha = gsm7BitAlpha + "Δ_ΦΓΛΩΠΨΣΘΞ`ÆæßÉ";					// Row 2-3
            gsm7BitAlpha = gsm7BitAlpha + " !\"#¤%&'()*+,-./";					// Row 4-5
            gsm7BitAlpha = gsm7BitAlpha + "0123456789:;<=>?";					// Row 6-7
            gsm7BitAlpha = gsm7BitAlpha + "¡ABCDEFGHIJKLMNO";					// Row 8-9
            gsm7BitAlpha = gsm7BitAlpha + "PQRSTUVWXYZÄÖÑÜ§";					// Row A-B
            gsm7BitAlpha = gsm7BitAlpha + "¿abcdefghijklmno";					// Row C-D
            gsm7BitAlpha = gsm7BitAlpha + "pqrstuvwxyzäöñüà";					// Row E-F
            
            // GSM 7 bit Default Alphabet Extension Table (maps GSM char to unicode char)
            string gsm7BitAlphaExt = "";
            gsm7BitAlphaExt = gsm7BitAlphaExt + "``````````\f`````";				// Row 0-1
            gsm7BitAlphaExt = gsm7BitAlphaExt + "````^```````````";				// Row 2-3
            gsm7BitAlphaExt = gsm7BitAlphaExt + "````````{}`````\\";				// Row 4-5
            gsm7BitAlphaExt = gsm7BitAlphaExt + "````````````[~]`";				// Row 6-7
            gsm7BitAlphaExt = gsm7BitAlphaExt + "|```````````````";				// Row 8-9
            gsm7BitAlphaExt = gsm7BitAlphaExt + "````````````````";				// Row A-B
            gsm7BitAlphaExt = gsm7BitAlphaExt + "`````€``````````";				// Row C-D
            gsm7BitAlphaExt = gsm7BitAlphaExt + "````````````````";				// Row E-F
            
            // Expects one unpacked code per byte. Every char is below 128 after ASCII decoding, so
            // it always fits the 128-entry tables (8 rows of 16).
            char[] asciiData = Encoding.ASCII.GetString(gsmData).ToCharArray();
            string convertedString = "";
            bool nextCharFromExt = false;

            foreach (char c in asciiData)
            {
                // The escape is consumed, and only the following code is looked up in the
                // extension table. An escape at the very end adds nothing.
                if (c == 0x1B)  // If char is 0x1B, next char is from ext table
                {
                    nextCharFromExt = true;
                    continue;
                }
             
                if (!nextCharFromExt)
                    convertedString += gsm7BitAlpha[(int)c];
                else
                {
                    // Codes with no extension mapping come out as a backtick.
                    convertedString += gsm7BitAlphaExt[(int)c];
                    nextCharFromExt = false;
                }
            }

            return convertedString;
        }
	}
}
