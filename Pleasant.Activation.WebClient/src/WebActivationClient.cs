/*
 * Sends activation and deactivation requests to a licensing server as JSON over HTTP POST and
 * turns the reply into a LicensingServiceResult. Both public methods join the configured base URL
 * with a fixed relative path and pass it to SendRequest. SendRequest serializes the transfer
 * object, posts it and deserializes any reply body into a transfer object. Connection and HTTP
 * failures surface as WebException, and the catch block maps them to failed results with a message
 * rather than rethrowing. Settings are fetched from the factory once, in the constructor.
 */
using System;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pleasant.Licensing;
using Pleasant.Licensing.Data;

namespace Pleasant.Activation.WebClient
{
    public class WebActivationClient : IActivationClient
    {
        private const string ActivationPath = "activate";
        private const string DeactivationPath = "deactivate";
        private readonly IWebActivationClientConfig _config;

        public WebActivationClient(IWebActivationClientConfigFactory configFactory)
        {
            if (configFactory == null)
            {
                throw new ArgumentNullException("configFactory");
            }

            // Built once and reused for every request, although BaseUrl is parsed again on each
            // call.
            _config = configFactory.Build();
        }

        public LicensingServiceResult RequestActivation(ActivationTransferObject request)
        {
            var baseUri = new Uri(_config.BaseUrl);
            var path = new Uri(baseUri, ActivationPath);
            return SendRequest(path, request);
        }

        public LicensingServiceResult RequestDeactivation(ActivationTransferObject request)
        {
            var baseUri = new Uri(_config.BaseUrl);
            var path = new Uri(baseUri, DeactivationPath);
            return SendRequest(path, request);
        }

        LicensingServiceResult SendRequest(Uri uri, ActivationTransferObject request)
        {
            var json = JsonConvert.SerializeObject(request);

            var httpRequest = (HttpWebRequest)WebRequest.Create(uri);
            httpRequest.Method = "POST";
            httpRequest.ContentType = "application/json";
            httpRequest.Timeout = _config.Timeout;
            var data = System.Text.Encoding.UTF8.GetBytes(json);
            // This is the count of UTF-8 bytes, which is larger than the character count when the
            // JSON contains non-ASCII text. It has to be set before the request stream is opened.
            httpRequest.ContentLength = data.Length;

            try
            {
                using (var requestStream = httpRequest.GetRequestStream())
                {
                    requestStream.Write(data, 0, data.Length);
                    requestStream.Flush();
                }

                // Non-success HTTP statuses make GetResponse throw WebException, so they are
                // handled in the catch below.
                var response = httpRequest.GetResponse();

                // An empty body counts as success with no transfer object.
                if (response.ContentLength == 0)
                {
                    return LicensingServiceResult.Succeeded(null);
                }

                using (var stream = response.GetResponseStream())
                using (var reader = new StreamReader(stream))
                {
                    var responseJson = reader.ReadToEnd();
                    var returnTransferObject = JsonConvert.DeserializeObject<ActivationTransferObject>(responseJson);
                    return LicensingServiceResult.Succeeded(returnTransferObject);
                }
            }
            catch (WebException e)
            {
                switch (e.Status)
                {
                    // The server answered with an error status. Only a 500 response has its body
                    // read for a detailed message.
                    case WebExceptionStatus.ProtocolError:
                        var webResponse = (HttpWebResponse)e.Response;
                        if (webResponse.StatusCode != HttpStatusCode.InternalServerError)
                        {
                            return LicensingServiceResult.Failed(string.Format("Error contacting Licensing Server: [{0}] {1}", webResponse.StatusCode, webResponse.StatusDescription));
                        }

                        using (var stream = webResponse.GetResponseStream())
                        using (var reader = new StreamReader(stream))
                        {
                            var errorJson = reader.ReadToEnd();
                            try
                            {
                                // A JSON body yields its Message property. A body that is not
                                // valid JSON is returned as raw text instead.
                                var errorObject = JObject.Parse(errorJson);
                                var errorMessage = errorObject["Message"].ToString();
                                return LicensingServiceResult.Failed(errorMessage);
                            }
                            catch (JsonException)
                            {
                                return LicensingServiceResult.Failed(errorJson);
                            }
                        }
                    // DNS failures and refused connections share one message.
                    case WebExceptionStatus.NameResolutionFailure:
                    case WebExceptionStatus.ConnectFailure:
                        return LicensingServiceResult.Failed("Unable to connect to Licensing Server");
                    case WebExceptionStatus.Timeout:
                        return LicensingServiceResult.Failed("Timeout error contacting Licensing Server");
                    default:
                        // Any other status keeps the exception's own message.
                        return LicensingServiceResult.Failed("Unknown error contacting Licensing Server: " + e.Message);
                }
            }
        }
    }
}
