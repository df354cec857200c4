/*
 * Catalogue of media types, each pairing a MIME name with the file extensions it covers, grouped
 * into static nested classes that each keep an internal List array. MediaTypeInfo checks and
 * lowercases extensions once in its constructor. Lookups through HasExtension then match
 * regardless of case or a missing leading dot.
 */
using System;
using System.Linq;
using Pleasant.DependencyInjection;
using Pleasant.Extensions;


namespace Pleasant.Net
{
	public abstract class MediaType
	{
		protected MediaType()
		{
		}

		public static class Text
		{
			public static readonly MediaTypeInfo Html = new MediaTypeInfo("text/html", ".html", ".htm");
			public static readonly MediaTypeInfo Plain = new MediaTypeInfo("text/plain", ".txt", ".ini", ".nfo");
			public static readonly MediaTypeInfo RichText = new MediaTypeInfo("text/richtext", ".rtf");
			public static readonly MediaTypeInfo Xml = new MediaTypeInfo("text/xml", ".xml");
			public static readonly MediaTypeInfo Csv = new MediaTypeInfo("text/csv", ".csv");
			public static readonly MediaTypeInfo Css = new MediaTypeInfo("text/css", ".css");

			internal static readonly MediaTypeInfo[] List = { Html, Plain, RichText, Xml, Csv, Css };
		}

		public static class Image
		{
			public static readonly MediaTypeInfo Gif = new MediaTypeInfo("image/gif", ".gif");
			public static readonly MediaTypeInfo Jpeg = new MediaTypeInfo("image/jpeg", ".jpg", ".jpeg");
			public static readonly MediaTypeInfo Tiff = new MediaTypeInfo("image/tiff", ".tiff");
			public static readonly MediaTypeInfo Png = new MediaTypeInfo("image/png", ".png");

			internal static readonly MediaTypeInfo[] List = { Gif, Jpeg, Tiff, Png };
		}

		public static class Video
		{
			public static readonly MediaTypeInfo Mpeg = new MediaTypeInfo("video/mpeg", ".mpg", ".mpeg");
			public static readonly MediaTypeInfo Mp4 = new MediaTypeInfo("video/mp4", ".mp4");

			internal static readonly MediaTypeInfo[] List = { Mpeg, Mp4 };
		}

		public static class Application
		{
			/// <summary>
			/// Octet passes null as its default, so its DefaultExtension stays null and its three
			/// extensions are alternates only.
			/// </summary>
			public static readonly MediaTypeInfo Octet = new MediaTypeInfo("application/octet-stream", null, ".exe", ".dll", ".bin");
			public static readonly MediaTypeInfo Pdf = new MediaTypeInfo("application/pdf", ".pdf");
			public static readonly MediaTypeInfo Soap = new MediaTypeInfo("application/soap+xml", ".soap");
			public static readonly MediaTypeInfo Zip = new MediaTypeInfo("application/zip", ".zip");

			internal static readonly MediaTypeInfo[] List = { Octet, Pdf, Soap, Zip };
		}
	}

	[Injectable(InjectableCardinality.Multiple)]
	public sealed class MediaTypeInfo
	{
		public MediaTypeInfo(string mediaTypeName, string defaultExtension, params string[] alternateExts)
		{
			// Normalizing runs before the checks, so a null alternateExts array fails here inside
			// Select. Null entries normalize to null and are then caught by the blank check.
			var alternateExtsNormalized = alternateExts.Select(NormalizeExtension).ToList();
			if (string.IsNullOrEmpty(mediaTypeName)) { throw new ArgumentNullException("mediaTypeName"); }
			if (alternateExts.Any(string.IsNullOrWhiteSpace)) { throw new ArgumentException("alternateExts may not contain any blank extensions."); }
			if (defaultExtension != null)
			{
				// The comparison uses normalized forms, so "TXT" as the default and ".txt" as an
				// alternate count as a repeat.
				if (alternateExtsNormalized.Contains(NormalizeExtension(defaultExtension))) { throw new ArgumentException("alternateExts may not contain the default extension again."); }
			}
			// Compares the distinct normalized count with the raw count, so "JPG" and ".jpg" given
			// together are rejected as duplicates.
			if (alternateExtsNormalized.Distinct().Count() != alternateExts.Count()) { throw new ArgumentException("alternateExts has duplicate extensions listed."); }

			Name = mediaTypeName;
			Extensions = alternateExtsNormalized;
			// The default is added only when present, and null alternates were rejected above, so
			// Extensions never holds null.
			if (defaultExtension != null) { Extensions = Extensions.ConcatItem(NormalizeExtension(defaultExtension)); }
			DefaultExtension = NormalizeExtension(defaultExtension);
		}

		public string Name { get; private set; }

		public string DefaultExtension { get; private set; }

		public System.Collections.Generic.IEnumerable<string> Extensions { get; private set; }

		public bool HasExtension(string extension)
		{
			// A null argument normalizes to null, which no stored extension equals, so the result
			// is false.
			return Extensions.Contains(NormalizeExtension(extension));
		}

		/// <summary>
		/// Adds a leading dot if it is absent and lowercases invariantly, so "JPEG" becomes
		/// ".jpeg". Null and the empty string come back unchanged.
		/// </summary>
		private static string NormalizeExtension(string ext)
		{
			if (ext == null) { return null; }
			if (ext.Length > 0 && ext[0] != '.')
			{
				ext = "." + ext;
			}
			return ext.ToLowerInvariant();
		}
	}
}
