/*
 * Finds the element type of a sequence type by locating the IEnumerable<T> it implements. It tries
 * arrays first, then the type's own generic arguments, then its interfaces, then its base types. A
 * type with none is returned as is, so int[] yields int and int also yields int.
 */
using System;
using System.Collections.Generic;

namespace Pleasant.Web.Mvc.ViewModel
{
	internal static class TypeSystem
	{
		internal static Type GetElementType(Type seqType)
		{
			Type enumerableType = FindIEnumerable(seqType);

			if (enumerableType == null)
				return seqType;

			return enumerableType.GetGenericArguments()[0];
		}

		private static Type FindIEnumerable(Type seqType)
		{
			// String is excluded so that it counts as a single value rather than a sequence of
			// char.
			if (seqType == null || seqType == typeof(string))
				return null;

			if (seqType.IsArray)
				return typeof(IEnumerable<>).MakeGenericType(seqType.GetElementType());

			if (seqType.IsGenericType)
			{
				foreach (Type argument in seqType.GetGenericArguments())
				{
					Type candidate = typeof(IEnumerable<>).MakeGenericType(argument);

					if (candidate.IsAssignableFrom(seqType))
						return candidate;
				}
			}

			Type[] interfaces = seqType.GetInterfaces();

			if (interfaces != null && interfaces.Length > 0)
			{
				foreach (Type interfaceType in interfaces)
				{
					Type found = FindIEnumerable(interfaceType);

					if (found != null)
						return found;
				}
			}

			if (seqType.BaseType != null && seqType.BaseType != typeof(object))
				return FindIEnumerable(seqType.BaseType);

			return null;
		}
	}
}
