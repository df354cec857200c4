/*
 * Supplies setting values from ApplicationCache: each call returns the two child hashed-password
 * settings, the enabled flag and the template, both tied to the requested type.
 */
using Pleasant.Configuration;
using System;
using System.Collections.Generic;

namespace BelriZo.Data
{
	public class ApplicationCacheValueSource : IValueSource
	{
		public IEnumerable<ISettingValue> GetAllSettingValues(Type type)
		{
			// A new list is built on every call, so callers never share one instance.
			List<ISettingValue> list = new List<ISettingValue>();
			list.Add(new ChildHashedPasswordsEnabledValue(type, ApplicationCache.GetChildrenHashedPasswordsEnabled()));
			list.Add(new ChildHashedPasswordTemplateValue(type, ApplicationCache.GetChildrenHashedPasswordTemplate()));
			return list;
		}
	}
}
