/*
 * WebClient with UTF-8 text, a 15-minute request timeout, and string calls that turn failures into
 * more useful exceptions. DownloadString and UploadString read the error body for an
 * error_description and rethrow a WebException carrying that text, or the status description,
 * around the original. When the server could not be reached they raise UnableToConnectException
 * instead. These methods hide WebClient's own rather than override them, so they apply only when
 * called through a BelriZoWebClient reference.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Newtonsoft.Json;

namespace BelriZo.Client
{
    public class BelriZoWebClient : WebClient
    {
        public BelriZoWebClient()
        {
            Encoding = System.Text.Encoding.UTF8;
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            var result = base.GetWebRequest(address);
            if (result == null) { return null; }
            // 900000 ms is 15 minutes; WebClient builds each request through this hook, so every
            // call made with this class gets that timeout.
            result.Timeout = 900000;
            return result;
        }

        public string DownloadString(string address)
        {
            try
            {
                return base.DownloadString(address);
            }
            catch (WebException ex)
            {
                // The cast gives null when no response exists, as with a refused connection;
                // GetResponseStream then throws, the catch below swallows it, and the original
                // message is used.
                var httpWeb = (HttpWebResponse)ex.Response;
                string serverError = null;
                try
                {
                    using (var stream = httpWeb.GetResponseStream())
                    {
                        if (stream != null)
                            using (var reader = new StreamReader(stream))
                            {
                                var stringOut = reader.ReadToEnd();
                                // Expects a JSON object of string values. Any other body, or a
                                // missing error_description key, throws and is swallowed, leaving
                                // serverError null; for example,
                                // {"error":"x","error_description":"Bad password"} yields "Bad
                                // password".
                                var dictOut = JsonConvert.DeserializeObject<Dictionary<string, string>>(stringOut);
                                serverError = dictOut["error_description"];
                            }
                    }
                }
                catch (Exception)
                {
                    // Sometimes we have a null stream with a 500 error, continue on
                }

                // Unreachable-server cases are raised before the generic wrap, so callers can tell
                // them apart from a request the server refused.
                CheckConnectionRefused(ex);
                // With no response the original message is kept; with a response the server's
                // description is preferred, then the HTTP status description. The original
                // exception becomes InnerException, which BelriZoClient inspects for two-factor
                // headers.
                throw new WebException(
                    httpWeb == null
                        ? ex.Message
                        : serverError ?? httpWeb.StatusDescription, ex);
            }
        }

        public string UploadString(string address, string method, string data)
        {
            // The client hands every request its one header collection, from which a finished request
            // (under Mono) takes the content type: a body sent without one is JSON.
            if (string.IsNullOrEmpty(Headers[HttpRequestHeader.ContentType]))
            {
                Headers[HttpRequestHeader.ContentType] = "application/json; charset=utf-8";
            }
            try
            {
                return base.UploadString(address, method, data);
            }
            catch (WebException ex)
            {
                // Error handling here matches DownloadString step for step.
                var httpWeb = (HttpWebResponse)ex.Response;
                string serverError = null;
                try
                {
                    using (var stream = httpWeb.GetResponseStream())
                    {
                        if (stream != null)
                            using (var reader = new StreamReader(stream))
                            {
                                var stringOut = reader.ReadToEnd();
                                var dictOut = JsonConvert.DeserializeObject<Dictionary<string, string>>(stringOut);
                                serverError = dictOut["error_description"];
                            }
                    }
                }
                catch (Exception)
                {
                    // Sometimes we have a null stream with a 500 error, continue on
                }

                CheckConnectionRefused(ex);
                throw new WebException(
                    httpWeb == null
                        ? ex.Message
                        : serverError ?? httpWeb.StatusDescription, ex); //special logic for better error handling
            }
        }

        // Checks if we were unable to connect to the server
        private void CheckConnectionRefused(WebException ex)
        {
            // Winsock error code for a refused connection, compared with
            // SocketException.ErrorCode.
            const int WsaEconnrefused = 10061;

            if (ex.InnerException != null)
            {
                var socketException = ex.InnerException as System.Net.Sockets.SocketException;
                if (socketException != null && socketException.ErrorCode == WsaEconnrefused)
                {
                    throw new UnableToConnectException(ex.Message, ex);
                }
            }

            // Connect and DNS failures reported through Status also count as unreachable; any
            // other status returns normally and the caller wraps the error.
            if (ex.Status == WebExceptionStatus.ConnectFailure || ex.Status == WebExceptionStatus.NameResolutionFailure)
            {
                throw new UnableToConnectException(ex.Message, ex);
            }
        }
    }
}
