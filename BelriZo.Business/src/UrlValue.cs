/*
 * Pairs a Guid with a URL string as one immutable value.
 */
using System;

namespace BelriZo.Business
{
	public struct UrlValue
	{
		public readonly Guid Id;
		public readonly string Url;

		public UrlValue(Guid id, string url)
		{
			Id = id;
			Url = url;
		}
	}
}
