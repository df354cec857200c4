/*
 * Opens a URL through the operating system, and checks a URL by sending a HEAD request, returning
 * true only if a response arrives without an exception.
 */
using System.Diagnostics;
using System.Net;

namespace Pleasant.Net {
  public class WebHelper {

    public static void OpenInBrowser(string url) {
      Process.Start(new ProcessStartInfo(url));
    }

    public static bool IsValidUrl(string url) {
      WebResponse webResponse = null;
      bool result = false;
      try {
        var webRequest = WebRequest.Create(url);
        // For HTTP, HEAD asks for headers only, so no body is downloaded.
        webRequest.Method = "HEAD";
        webResponse = webRequest.GetResponse();
        result = true;
      } catch {
        result = false;
      } finally {
        // Closing the response releases its connection.
        if (webResponse != null) {
          webResponse.Close();
        }
      }
      return result;
    }
  }
}
