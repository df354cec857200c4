/*
 * Settings the web activation client reads: the server's base URL and the request timeout.
 */
namespace Pleasant.Activation.WebClient
{
    public interface IWebActivationClientConfig
    {
        string BaseUrl { get; }
        /// <summary>
        /// Assigned to HttpWebRequest.Timeout, so the value is in milliseconds.
        /// </summary>
        int Timeout { get; }
    }
}
