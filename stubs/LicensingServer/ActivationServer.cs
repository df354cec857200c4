// Stand-in for the activation server, which can't be had. It answers the two calls of
// WebActivationClient (051), POST <baseUrl>activate and <baseUrl>deactivate with the JSON
// {ProductKey, PluginVersion, Payload}, and refuses every one of them the way the server reports
// an error: HTTP 500 with {"Message": ...}. It issues no lease.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LicensingServer
{
    public sealed class ActivationServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        /// <param name="baseUrl">Prefix to listen on, e.g. http://127.0.0.1:18741/api/v1/ (a loopback address).</param>
        public ActivationServer(string baseUrl)
        {
            _listener.Prefixes.Add(baseUrl);
        }

        public void Start()
        {
            _listener.Start();
            Task.Run(() => Listen());
        }

        private void Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                Task.Run(() => Answer(context));
            }
        }

        private static void Answer(HttpListenerContext context)
        {
            var path = context.Request.Url.AbsolutePath;
            var operation = path.EndsWith("/activate") ? "Activation" : path.EndsWith("/deactivate") ? "Deactivation" : null;
            if (operation == null || context.Request.HttpMethod != "POST")
            {
                Reply(context, HttpStatusCode.NotFound, "No such operation: " + context.Request.HttpMethod + " " + path);
                return;
            }

            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            try
            {
                var request = JObject.Parse(body);
                Reply(context, HttpStatusCode.InternalServerError, string.Format(
                    "{0} refused: no licence can be granted for product '{1}' (plug-in {2}).",
                    operation, (string)request["ProductKey"], (string)request["PluginVersion"]));
            }
            catch (JsonException)
            {
                Reply(context, HttpStatusCode.InternalServerError, operation + " refused: the request is not an activation transfer object.");
            }
        }

        private static void Reply(HttpListenerContext context, HttpStatusCode status, string message)
        {
            var data = Encoding.UTF8.GetBytes(new JObject { ["Message"] = message }.ToString(Formatting.None));
            context.Response.StatusCode = (int)status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = data.Length;
            context.Response.OutputStream.Write(data, 0, data.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
