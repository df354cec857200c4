using System.Net;
using System.Net.Http;
using System.Web.Http;
using Pleasant.Web.Mvc.Attributes;

namespace BelriZo.Website.Api
{
    /// <summary>
    /// This controller simply gives us a clean way to return
    /// an error response for all http verbs when we can't find
    /// a matching controller for a request. Without this controller
    /// if we returned Request.CreateResponse... from another controller
    /// only Get and Post would work because Put and Delete routes wouldn't
    /// point to controllers.
    /// </summary>
    [PermitAuthenticatedUsersAttribute]
    public class ErrorController : ApiController
    {
        /// <summary>
        /// Accepting every verb lets unmatched PUT, DELETE, PATCH and other requests reach this
        /// action and get the same 404.
        /// </summary>
        [HttpGet]
        [HttpPost]
        [HttpPut]
        [HttpDelete]
        [HttpOptions]
        [HttpHead]
        [HttpPatch]
        public HttpResponseMessage HandleEndpointNotExisting()
        {
            var message = new HttpResponseMessage(HttpStatusCode.NotFound);
            // The reason phrase carries the explanation, since no body is written.
            message.ReasonPhrase = "The requested endpoint is not implemented in this version of Password Server";
            return message;
        }
    }
}
