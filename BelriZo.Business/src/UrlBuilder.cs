/*
 * Builds absolute URLs from the configured display URL, falling back to the given host and port.
 */
using System;
using System.Net;

namespace BelriZo.Business
{
    public class UrlBuilder : IUrlBuilder
    {
        private readonly IGlobalSettings _gs;

        public UrlBuilder(IGlobalSettings gs)
        {
            this._gs = gs;
        }

        public string GetUrl(string host, int? port = default(int?), string path = "")
        {
            host = host == "localhost" ? Dns.GetHostName() : host;

            var pieces = this._gs.DisplayUrl.Split(new[] { "://" }, StringSplitOptions.None);
            if (pieces.Length >= 2)
            {
                var protocol = pieces[0] == "http" ? "http" : "https";
                return $"{protocol}://{(string.IsNullOrWhiteSpace(pieces[1]) ? host + (!port.HasValue ? "" : ":" + port) : pieces[1].Split('/')[0])}" + path;
            }
            else
            {
                return $"{"https"}://{(string.IsNullOrWhiteSpace(this._gs.DisplayUrl) ? host + (!port.HasValue ? "" : ":" + port) : this._gs.DisplayUrl.Split('/')[0])}" + path;
            }
        }
    }
}
