// Stand-in for YubicoDotNetClient (not served here): asks a validation server (protocol 2.0: GET ?id&otp&nonce[&h],
// answer lines key=value) whether an OTP is good. The servers are the ones set with SetUrls, else those of the
// appSetting YubicoValidationUrls (comma-separated); with neither, Verify throws. With an API key the request is
// signed and the answer's signature checked (HMAC-SHA1 over the sorted key=value pairs).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace YubicoDotNetClient
{
    public enum YubicoResponseStatus
    {
        Ok,
        BadOtp,
        ReplayedOtp,
        BadSignature,
        MissingParameter,
        NoSuchClient,
        OperationNotAllowed,
        BackendError,
        NotEnoughAnswers,
        ReplayedRequest,
    }

    public interface IYubicoResponse
    {
        YubicoResponseStatus Status { get; }
    }

    public class YubicoClient
    {
        private readonly string _clientId;
        private byte[] _apiKey;
        private string[] _urls;
        private string _nonce;

        public YubicoClient(string clientId)
        {
            _clientId = clientId;
        }

        /// <summary>The API key as the vendor hands it out, in Base64.</summary>
        public void SetApiKey(string apiKey)
        {
            _apiKey = Convert.FromBase64String(apiKey);
        }

        public void SetUrls(string[] urls)
        {
            _urls = urls;
        }

        public void SetNonce(string nonce)
        {
            _nonce = nonce;
        }

        /// <summary>The first server's answer that echoes the OTP and nonce and, with an API key, is signed.</summary>
        public IYubicoResponse Verify(string otp)
        {
            var urls = _urls ?? (ConfigurationManager.AppSettings["YubicoValidationUrls"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (!urls.Any())
                throw new InvalidOperationException("No validation server: set the appSetting YubicoValidationUrls");
            var query = Sign(new SortedDictionary<string, string>(StringComparer.Ordinal) { { "id", _clientId }, { "nonce", _nonce }, { "otp", otp } });
            Exception failure = null;
            foreach (var url in urls)
            {
                try
                {
                    string text;
                    using (var client = new WebClient())
                        text = client.DownloadString(url + (url.Contains("?") ? "&" : "?") + query);
                    var answer = new SortedDictionary<string, string>(StringComparer.Ordinal);
                    foreach (var line in text.Split('\n').Select(x => x.Trim()).Where(x => x.Contains("=")))
                        answer[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
                    string signature;
                    if (_apiKey != null && (!answer.TryGetValue("h", out signature) || signature != Signature(answer.Where(x => x.Key != "h"))))
                        throw new InvalidOperationException("The answer's signature does not match");
                    var status = (YubicoResponseStatus)Enum.Parse(typeof(YubicoResponseStatus), answer["status"].Replace("_", ""), true);
                    if (status == YubicoResponseStatus.Ok && (!answer.ContainsKey("otp") || answer["otp"] != otp || !answer.ContainsKey("nonce") || answer["nonce"] != _nonce))
                        throw new InvalidOperationException("The answer is not for this request");
                    return new YubicoResponse { Status = status };
                }
                catch (Exception e)
                {
                    failure = e;
                }
            }
            throw new InvalidOperationException("No validation server answered", failure);
        }

        private string Sign(SortedDictionary<string, string> parameters)
        {
            var query = string.Join("&", parameters.Select(x => x.Key + "=" + Uri.EscapeDataString(x.Value)));
            return _apiKey == null ? query : query + "&h=" + Uri.EscapeDataString(Signature(parameters));
        }

        private string Signature(IEnumerable<KeyValuePair<string, string>> parameters)
        {
            using (var hmac = new HMACSHA1(_apiKey))
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(string.Join("&", parameters.Select(x => x.Key + "=" + x.Value)))));
        }

        private class YubicoResponse : IYubicoResponse
        {
            public YubicoResponseStatus Status { get; set; }
        }
    }
}
