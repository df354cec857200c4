/*
 * Immutable description of a limit, identified by a required key; the limit value and description
 * may be null, and the single-key constructor leaves them null.
 */
using System;

namespace MelveTec.LimitTracking
{
	public class LimitDescriptor
	{
		public string Key { get; private set; }
		public int? Limit { get; private set; }
		public string Description { get; private set; }

		public LimitDescriptor(string key) : this(key, null, null)
		{
		}

		public LimitDescriptor(string key, int? limit, string description)
		{
			if (key == null)
			{
				throw new ArgumentNullException("key");
			}
			Key = key;
			Limit = limit;
			Description = description;
		}
	}
}
