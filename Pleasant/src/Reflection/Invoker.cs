using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Pleasant.Reflection
{
	/// <summary>
	/// Calls a generic method by name, with type arguments known only at run time.
	/// </summary>
	public static class Invoker
	{
		public static object InvokeMethod(object target, string methodName, Type[] typeArguments, object[] args)
		{
			var method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.First(m => m.Name == methodName && m.IsGenericMethodDefinition && m.GetGenericArguments().Length == typeArguments.Length
					&& m.GetParameters().Length == args.Length);
			return method.MakeGenericMethod(typeArguments).Invoke(target, args);
		}
	}

	/// <summary>
	/// A resource embedded in an assembly.
	/// </summary>
	public class EmbeddedResource
	{
		public EmbeddedResource(Assembly assembly, string name)
		{
			Assembly = assembly;
			Name = name;
		}

		public Assembly Assembly { get; private set; }

		public string Name { get; private set; }

		public Stream Open() => Assembly.GetManifestResourceStream(Name);

		public byte[] Data
		{
			get
			{
				using (var stream = Open())
				using (var memory = new MemoryStream())
				{
					stream.CopyTo(memory);
					return memory.ToArray();
				}
			}
		}
	}
}
