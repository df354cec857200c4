using System;
using System.Linq;
using System.Reflection;

namespace SelviTia.Support
{
    /// <summary>
    /// Marks a parameterless instance method that a generated constructor runs through
    /// PartialClassInitializer, so hand-written partial code can initialise the object.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class PartialClassInitializerAttribute : Attribute
    {
    }

    public static class PartialClassInitializer
    {
        /// <summary>
        /// Runs the marked methods that <paramref name="type"/> itself declares, on
        /// <paramref name="instance"/>. Base classes run their own from their constructors.
        /// </summary>
        public static void Initialize(Type type, object instance)
        {
            foreach (var method in GetInitializers(type))
                Invoke(method, instance);
        }

        internal static MethodInfo[] GetInitializers(Type type)
        {
            return type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .Where(m => m.IsDefined(typeof(PartialClassInitializerAttribute), false))
                .ToArray();
        }

        internal static void Invoke(MethodInfo method, object instance)
        {
            try
            {
                method.Invoke(instance, null);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public static class PartialClassInitializer<T>
    {
        static readonly MethodInfo[] _initializers = PartialClassInitializer.GetInitializers(typeof(T));

        public static void Initialize(T instance)
        {
            foreach (var method in _initializers)
                PartialClassInitializer.Invoke(method, instance);
        }
    }
}
