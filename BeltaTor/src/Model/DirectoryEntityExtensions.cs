/*
 * Round-trips a directory's schema through JSON kept in its Schema string property; reading a
 * blank string yields a default-constructed schema.
 */
#region usings

using System;
using Newtonsoft.Json;
using BeltaTor.DirectoryServices;

#endregion

namespace BeltaTor.Model
{
	public static class DirectoryEntityExtensions
	{
		public static TSchema GetSchema<TSchema>(this IUserDirectory directory)
			where TSchema : DirectorySchema, new()
		{
			if (directory == null) throw new ArgumentNullException("directory");
			if (string.IsNullOrWhiteSpace(directory.Schema))
				return new TSchema();
			return JsonConvert.DeserializeObject<TSchema>(directory.Schema);
		}

		public static void SetSchema(this IUserDirectory directory, DirectorySchema schema)
		{
			if (directory == null) throw new ArgumentNullException("directory");
			// Passing a null schema clears the stored string, so a later GetSchema call returns a
			// fresh default instance.
			directory.Schema = schema == null ? null : JsonConvert.SerializeObject(schema);
		}
	}
}
