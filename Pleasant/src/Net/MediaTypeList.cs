using System.Collections.Generic;
using System.Linq;
using Pleasant.DependencyInjection;

namespace Pleasant.Net
{
	/// <summary>
	/// The known media types, looked up by file extension.
	/// </summary>
	[Injectable(InjectableCardinality.ExactlyOne)]
	public interface IMediaTypeList
	{
		/// <summary>
		/// The media type name of the extension (".png" or "png"), application/octet-stream when
		/// none is known.
		/// </summary>
		string NameForExtension(string extension);
	}

	/// <summary>
	/// The media types the program registers as MediaTypeInfo, then those of MediaType.
	/// </summary>
	public class MediaTypeList : IMediaTypeList
	{
		private readonly MediaTypeInfo[] _mediaTypes;

		public MediaTypeList(IEnumerable<MediaTypeInfo> registered)
		{
			_mediaTypes = registered.Concat(MediaType.Text.List).Concat(MediaType.Image.List)
				.Concat(MediaType.Video.List).Concat(MediaType.Application.List).ToArray();
		}

		public string NameForExtension(string extension)
		{
			return (_mediaTypes.FirstOrDefault(x => x.HasExtension(extension)) ?? MediaType.Application.Octet).Name;
		}
	}
}
