/*
 * Scores a password as the bits per character of its guessed alphabet times its length. The score
 * is cut by a factor of eight when the password appears in an embedded common-password list, then
 * classed as Weak, Medium or Strong.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Pleasant.Logging;

namespace BelriZo.Business {
	public class CharSetStrengthMeasurer : IPasswordStrengthMeasurer {
		public PasswordStrength PasswordStrength(string password) {
			int possibilities = 0;
			// Any character above 255 assumes the full 16-bit range, and any above 127 assumes 255
			// symbols; only pure ASCII input adds class sizes. A null password makes Any throw.
			if(password.Any(c => c > 255)) {
				possibilities = 65536;
			}
			else if(password.Any(c => c > 127)) {
				possibilities = 255;
			}
			else {
				if(password.Any(char.IsLower)) {
					possibilities += 26;
				}
				if(password.Any(char.IsDigit)) {
					possibilities += 10;
				}
				if(password.Any(char.IsUpper)) {
					possibilities += 26;
				}
				if(password.Any(c => char.IsSymbol(c) || char.IsPunctuation(c) || char.IsWhiteSpace(c))) {
					possibilities += 40;
				}
			}
			// For example, "abc123" has lower case (26) plus digits (10), which gives 36; log2(36)
			// × 6 ≈ 31.0, which is Medium. An empty password scores 0.
			double score = possibilities == 0 ? 0 : Math.Log(possibilities, 2) * password.Length;

			IEnumerable<string> commonPasswords = GetCommonPasswordList();
			// If the list held "abc123", its score of 31.0 would fall to about 3.9, which is Weak.
			if(commonPasswords.Contains(password)) {
				score = score / 8; //Bit of a cheeky deflation.
			}

			//For simplicity sake.
			string classification = score <= 25 ? "Weak" : (score >= 75 ? "Strong" : "Medium");

			return new PasswordStrength {
				NumericalStrength = (decimal)score,
				DescriptiveStrength = classification
			};
		}

		/// <summary>
		/// This is a lazy iterator, so the resource is read again on every call, and Contains stops
		/// at the first match. If the resource cannot be opened, the error is logged and the
		/// sequence is empty, so no deflation applies.
		/// </summary>
		private IEnumerable<string> GetCommonPasswordList() {
			StreamReader reader;
			try {
				Assembly executingAssembly = Assembly.GetExecutingAssembly();
				Stream passwordStream = executingAssembly.GetManifestResourceStream("BelriZo.Business.EmbeddedResources.pass1000.txt");
				reader = new StreamReader(passwordStream);
			}
			catch(Exception ex) {
				_log.Error("Unable to open common password file.", ex);
				yield break;
			}

			string line;
			while((line = reader.ReadLine()) != null) {
				yield return line;
			}
		}

		private readonly ILog _log = LogManager.GetCurrentClassLogger();
	}
}
