// Stand-in for Microsoft.AspNet.WebApi.Owin (not served here): a Web API filter that takes the request's principal
// from one OWIN authentication type, and names that type as the one to answer the request's 401.
using System.Net.Http;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http.Filters;
using Microsoft.Owin;

namespace System.Web.Http
{
    public class HostAuthenticationFilter : IAuthenticationFilter
    {
        public HostAuthenticationFilter(string authenticationType)
        {
            AuthenticationType = authenticationType ?? throw new ArgumentNullException(nameof(authenticationType));
        }

        public string AuthenticationType { get; }

        public bool AllowMultiple => true;

        public async Task AuthenticateAsync(HttpAuthenticationContext context, CancellationToken cancellationToken)
        {
            var result = await GetOwinContext(context.Request).Authentication.AuthenticateAsync(AuthenticationType);
            if (result?.Identity != null)
                context.Principal = new ClaimsPrincipal(result.Identity);
        }

        public Task ChallengeAsync(HttpAuthenticationChallengeContext context, CancellationToken cancellationToken)
        {
            GetOwinContext(context.Request).Authentication.Challenge(AuthenticationType);
            return Task.FromResult(0);
        }

        private static IOwinContext GetOwinContext(HttpRequestMessage request)
        {
            return ((HttpContextBase)request.Properties["MS_HttpContext"]).GetOwinContext();
        }
    }
}
