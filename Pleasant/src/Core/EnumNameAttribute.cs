using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Pleasant.Core
{
	/// <summary>
	/// The name an enum member is shown under, where its own name is not fit to show.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class EnumNameAttribute : Attribute
	{
		public EnumNameAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; }

		/// <summary>
		/// The members of an enum in declared order, each with its EnumName or else its own name.
		/// </summary>
		public static IList<EnumItem> GetItems(Type enumType)
		{
			return enumType.GetFields(BindingFlags.Public | BindingFlags.Static)
				.Select(f => new EnumItem(f.GetValue(null), f.GetCustomAttribute<EnumNameAttribute>()?.Name ?? f.Name))
				.ToList();
		}
	}
}
