/*
 * Opens URLs with the system's default handler and probes web endpoints: one method reports
 * whether a HEAD request to a URL succeeds, the other makes a request so that the connection's
 * server certificate is recorded, then parses its expiry date.
 */
using System;
using System.Diagnostics;
using System.Net;

namespace Pleasant.Net
{
    public static class WebHelper
    {
        public static void OpenInBrowser(string url)
        {
            Process.Start(new ProcessStartInfo(url));
        }

        public static bool IsValidUrl(string url)
        {
            WebResponse response = null;
            bool success = false;
            try
            {
                var request = WebRequest.Create(url);
                // HEAD fetches only headers, so no body is downloaded; any exception, including an
                // error status, makes the URL count as invalid.
                request.Method = "HEAD";
                response = request.GetResponse();
                success = true;
            }
            catch
            {
                success = false;
            }
            finally
            {
                if (response != null)
                    response.Close();
            }

            return success;
        }

        public static DateTime GetSSLExpiration(string url)
        {
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;

            HttpWebResponse response = null;
            using (response = (HttpWebResponse) request.GetResponse())
            {
            }

            // The response is only needed to establish the connection; if no certificate was
            // recorded, the method throws.
            if (request.ServicePoint.Certificate != null)
                return DateTime.Parse(request.ServicePoint.Certificate.GetExpirationDateString());

            throw new Exception("Certificate not found (reason unknown)");
        }
    }
}
