// Stand-in for WebActivatorEx (not served here): lets any assembly of the site name a start method with an
// assembly attribute. System.Web runs ActivationManager.Run before the application starts (its own
// PreApplicationStartMethodAttribute allows one method per assembly; this one runs them all).
using System;
using System.Linq;
using System.Reflection;
using System.Web.Compilation;

[assembly: System.Web.PreApplicationStartMethod(typeof(WebActivatorEx.ActivationManager), "Run")]

namespace WebActivatorEx
{
    /// <summary>Names a static method, public or not and without parameters, to run before the application starts.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class PreApplicationStartMethodAttribute : Attribute
    {
        public PreApplicationStartMethodAttribute(Type type, string methodName)
        {
            Type = type;
            MethodName = methodName;
        }

        public Type Type { get; }

        public string MethodName { get; }

        internal void Invoke()
        {
            var method = Type.GetMethod(MethodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)
                ?? throw new ArgumentException("The type " + Type.FullName + " has no static method " + MethodName + "() to run at start.");
            method.Invoke(null, null);
        }
    }

    public static class ActivationManager
    {
        private static bool _started;

        /// <summary>Runs the start methods of the site's assemblies once.</summary>
        public static void Run()
        {
            if (_started)
                return;
            _started = true;
            var assemblies = BuildManager.GetReferencedAssemblies().Cast<Assembly>();
            foreach (var attribute in assemblies.Where(x => !x.IsDynamic).SelectMany(x => x.GetCustomAttributes<PreApplicationStartMethodAttribute>()).ToList())
                attribute.Invoke();
        }
    }
}
