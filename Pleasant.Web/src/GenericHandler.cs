/*
 * Routes each request to a registered ISubHandler type chosen by the request's file name, and
 * creates a fresh instance for each request; the registry is static, so every GenericHandler
 * shares it.
 */
namespace Pleasant.Web {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Web;
    using Pleasant.Extensions;

    public interface ISubHandler {
        void ProcessRequest(HttpContext context);
    }

    public class GenericHandler : IHttpHandler {
        private static readonly Dictionary<string, Type> RegisteredHandlers = new Dictionary<string, Type>();

        public bool IsReusable => true;

        public void ProcessRequest(HttpContext context) {
            // The lookup key is the file name without extension, so "/h/Pleasant.Web.Foo.ashx"
            // matches a type registered under the FullName "Pleasant.Web.Foo"; names with no match
            // produce no output.
            var name = Path.GetFileNameWithoutExtension(context.Request.Path);
            if (RegisteredHandlers.ContainsKey(name))
                ((ISubHandler) Activator.CreateInstance(RegisteredHandlers[name])).ProcessRequest(context);
        }

        public static void Register(Type type) {
            if (type.GetInterface("ISubHandler") == null)
                throw new ArgumentException("Only types which implement ISubHandler are supported", nameof(type));

            RegisteredHandlers[type.FullName] = type;
        }
    }
}
