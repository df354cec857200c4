// Stand-in for WebActivatorEx (not served here): lets any assembly of the site name a method to run before the
// application starts, after it has started, and when it shuts down, with assembly attributes. System.Web runs
// ActivationManager.Run before the application starts (its own PreApplicationStartMethodAttribute allows one
// method per assembly; this one runs them all); a module that Run registers runs the others.
using System;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Compilation;

[assembly: System.Web.PreApplicationStartMethod(typeof(WebActivatorEx.ActivationManager), "Run")]

namespace WebActivatorEx
{
    /// <summary>Names a static method, public or not and without parameters.</summary>
    public abstract class BaseActivationMethodAttribute : Attribute
    {
        protected BaseActivationMethodAttribute(Type type, string methodName)
        {
            Type = type;
            MethodName = methodName;
        }

        public Type Type { get; }

        public string MethodName { get; }

        /// <summary>Methods of a lower order run first (all of the site's assemblies together); the default is 0.</summary>
        public int Order { get; set; }

        internal void Invoke()
        {
            var method = Type.GetMethod(MethodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)
                ?? throw new ArgumentException("The type " + Type.FullName + " has no static method " + MethodName + "() to run.");
            method.Invoke(null, null);
        }
    }

    /// <summary>A method to run before the application starts.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class PreApplicationStartMethodAttribute : BaseActivationMethodAttribute
    {
        public PreApplicationStartMethodAttribute(Type type, string methodName) : base(type, methodName) { }
    }

    /// <summary>A method to run once the application has started, before its first request.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class PostApplicationStartMethodAttribute : BaseActivationMethodAttribute
    {
        public PostApplicationStartMethodAttribute(Type type, string methodName) : base(type, methodName) { }
    }

    /// <summary>A method to run when the application shuts down.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ApplicationShutdownMethodAttribute : BaseActivationMethodAttribute
    {
        public ApplicationShutdownMethodAttribute(Type type, string methodName) : base(type, methodName) { }
    }

    public static class ActivationManager
    {
        private static bool _started;

        /// <summary>Runs the start methods of the site's assemblies once, and has the others run by a module.</summary>
        public static void Run()
        {
            if (_started)
                return;
            _started = true;
            // Mono's ASP.NET unloads the domain without disposing the application instances: the shutdown methods then
            // run as the domain unloads, before its threads are stopped (and, subscribed first, before NLog closes).
            AppDomain.CurrentDomain.DomainUnload += (sender, e) => StartMethodCallingModule.ShutDown();
            Invoke<PreApplicationStartMethodAttribute>();
            HttpApplication.RegisterModule(typeof(StartMethodCallingModule));
        }

        internal static void Invoke<T>() where T : BaseActivationMethodAttribute
        {
            var assemblies = BuildManager.GetReferencedAssemblies().Cast<Assembly>();
            foreach (var attribute in assemblies.Where(x => !x.IsDynamic).SelectMany(x => x.GetCustomAttributes<T>()).OrderBy(x => x.Order).ToList())
                attribute.Invoke();
        }
    }

    /// <summary>The first application instance runs the post-start methods, the last one to go the shutdown methods.</summary>
    public sealed class StartMethodCallingModule : IHttpModule
    {
        private static readonly object Lock = new object();
        private static int _instances;
        private static bool _running;

        public void Init(HttpApplication context)
        {
            lock (Lock)
            {
                if (_instances++ == 0)
                {
                    ActivationManager.Invoke<PostApplicationStartMethodAttribute>();
                    _running = true;
                }
            }
        }

        public void Dispose()
        {
            lock (Lock)
            {
                if (--_instances == 0)
                    ShutDown();
            }
        }

        /// <summary>Runs the shutdown methods once, after the post-start methods ran.</summary>
        internal static void ShutDown()
        {
            lock (Lock)
            {
                if (!_running)
                    return;
                _running = false;
                ActivationManager.Invoke<ApplicationShutdownMethodAttribute>();
            }
        }
    }
}
