/*
 * Builds a URL from a host, an optional port and a path.
 */
namespace BelriZo.Business
{
    public interface IUrlBuilder
    {
        string GetUrl(string host, int? port = null, string path = "");
    }
}
