/*
 * Lets a client change a Web API request's HTTP method through the X-HTTP-Method-Override header
 * before the rest of the pipeline sees it, so a POST carrying DELETE is handled as DELETE.
 */
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace BelriZo.Website
{
    public class MethodOverrideHandler : DelegatingHandler
    {
        const string Header = "X-HTTP-Method-Override";

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (request.Headers.Contains(Header))
            {
                request.Method = new HttpMethod(request.Headers.GetValues(Header).FirstOrDefault());
            }

            return base.SendAsync(request, cancellationToken);
        }
    }
}
