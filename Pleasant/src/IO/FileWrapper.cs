using System;
using System.Linq;
using Pleasant.Net;

namespace Pleasant.IO
{
	/// <summary>
	/// Holds a file that is usually
	/// uploaded from a browser.
	/// </summary>
	public class FileWrapper
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FileWrapper" /> class.
		/// </summary>
		/// <param name="filename">The filename of the file.</param>
		/// <param name="data">The file data.</param>
		public FileWrapper(string filename, byte[] data)
			: this(filename, data, MediaType.Application.Octet.Name) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="FileWrapper" /> class.
		/// </summary>
		/// <param name="filename">The filename of the file.</param>
		/// <param name="data">The file data.</param>
		/// <param name="contentType">Type of the content.</param>
		public FileWrapper(string filename, byte[] data, string contentType)
		{
			// An empty filename is rejected along with null, while empty data and an empty content
			// type are allowed.
			if (string.IsNullOrEmpty(filename)) throw new ArgumentNullException(nameof(filename));
			if (data == null) throw new ArgumentNullException(nameof(data));
			if (contentType == null) throw new ArgumentNullException(nameof(contentType));
			Filename = filename;
			Data = data;
			// Data is stored as the caller's array reference, so later changes to that array
			// appear in Data.
			ContentType = contentType;
		}

		/// <summary>
		/// Gets the original filename of the file.
		/// </summary>
		public string Filename { get; private set; }
		/// <summary>
		/// Gets the content (data) of the file.
		/// </summary>
		public byte[] Data { get; private set; }
		/// <summary>
		/// Gets the type of the content.
		/// </summary>
		public string ContentType { get; private set; }
	}
}
