using System;
using System.Linq;
using System.Text;

namespace Pleasant.Core
{
	public class NotFoundException : Exception
	{
		public NotFoundException(string message)
			: base(message)
		{
		}

		public NotFoundException(string what, string valueNotFound)
			: this(string.Concat("Did not find ", what, " \"", valueNotFound, "\"")) { }  
	}

	public class CoreFile
	{

		static public System.Text.Encoding GuessEncoding(string file)
		{
			byte[] fileContent = System.IO.File.ReadAllBytes(file);
			// The first encoding whose preamble matches the file's leading bytes wins, so the
			// order of GetEncodings decides between preambles that share a prefix.
			foreach (System.Text.EncodingInfo encodingInfo in System.Text.Encoding.GetEncodings())
			{
				var preamble = encodingInfo.GetEncoding().GetPreamble();
				// Encodings with an empty preamble would match any file, so they are skipped. A
				// file shorter than a preamble cannot carry it.
				if (preamble.Length > 0 && fileContent.Length >= preamble.Length)
				{
					var content = fileContent.Take(preamble.Length).ToArray();
					if (Convert.ToBase64String(content) == Convert.ToBase64String(preamble))
					{
						return encodingInfo.GetEncoding();
					}
				}
			}
			return new System.Text.UTF8Encoding(false); // Don't know, let's guess ASCII / UTF-8
		}


		static public void ReplaceText(string file, string replaceThis, string withThis)
		{
			var encoding = GuessEncoding(file);
			var content = System.IO.File.ReadAllText(file, encoding);
			content = content.Replace(replaceThis, withThis);
			System.IO.File.WriteAllText(file, content, encoding); // NOTE: Changing encoding!
		}

		/// <summary>
		/// Write a file to disk and return its unique path, based on the SHA512Base64 hash
		/// </summary>
		static public string GetFile(byte[] content)
		{
			return GetFile(content, "dynamic");
		}

		/// <summary>
		/// Write a file to disk and return its unique path, based on the SHA512Base64 hash. 
		/// Real file name is specified with realFileName, in the unique directory that is under 
		///  the temp directory.
		/// </summary>
		static public string GetFile(byte[] content, string realFileName)
		{
			// Characters that Base64 may produce are stripped so the hash is a single valid folder
			// name; '/' would otherwise split it into nested folders.
			var hash = Hashing.SHA512Base64String(content).Replace("+", "").Replace("/", "").Replace("=", "");

			var dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "DynamicResources", hash);

			System.IO.Directory.CreateDirectory(dir);
			var result = System.IO.Path.Combine(dir, realFileName);
			if (System.IO.File.Exists(result))
			{
				byte[] existing = System.IO.File.ReadAllBytes(result);
				// Byte arrays compare by reference, so both sides are turned into Base64 strings
				// to compare their content; the file is rewritten only when the bytes differ.
				if (Convert.ToBase64String(existing) != Convert.ToBase64String(content))
				{
					System.IO.File.WriteAllBytes(result, content);
				}
			}
			else
			{
				System.IO.File.WriteAllBytes(result, content);
			}
			return result;
		}

	}

}
