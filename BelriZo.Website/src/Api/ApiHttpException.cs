/*
 * Turns failures into Web API HttpResponseException objects carrying an HTTP status and, when
 * given, a message as the reason phrase. Each overload picks a status from the exception it gets
 * and hands it, with the exception's message, to the status-and-message Create, which builds the
 * response.
 */
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Linq;
using Obtics.Collections;
using BelriZo.Business;
using BeltaTor;

namespace BelriZo.Website.Api
{
    public static class ApiHttpException
    {
        public static HttpResponseException Create(HttpStatusCode status, string message = null)
        {
            var response = new HttpResponseMessage(status);
            // A null or empty message leaves the response with the default reason phrase for that
            // status.
            if (!string.IsNullOrEmpty(message))
            {
                response.ReasonPhrase = message;
            }
            return new HttpResponseException(response);
        }

	    public static HttpResponseException Create(BLFaultException ex)
	    {
		    var statusCode = MapBLExceptionToHttpCode(ex);
		    return Create(statusCode, ex.Message);
	    }

	    /// <summary>
	    /// Categories with no case of their own fall back to 400, the same code as InvalidArgument.
	    /// </summary>
	    private static HttpStatusCode MapBLExceptionToHttpCode(BLFaultException exception)
	    {
		    switch (exception.ExceptionType)
		    {
				case BLFaultExceptionType.AccessDenied:
				    return HttpStatusCode.Forbidden;
			    case BLFaultExceptionType.InvalidArgument:
				    return HttpStatusCode.BadRequest;
			    case BLFaultExceptionType.ConditionValidationFailure:
				    // Failed conditions map to 412, which tells clients the request was valid but the
				    // stored state did not allow it.
				    return HttpStatusCode.PreconditionFailed;
			    default:
				    return HttpStatusCode.BadRequest;
		    }
	    }


        public static HttpResponseException Create(IdentityOperationException ex)
        {
            var statusCode = HttpStatusCode.BadRequest;
			
            // Only the authorization subtype becomes 403; any other identity operation failure
            // stays 400.
            if (ex is IdentityAuthorizationException)
            {
                statusCode = HttpStatusCode.Forbidden;
            }
            
            return Create(statusCode, ex.Message);
        }

        public static HttpResponseException Create(IdentityValidationException ex)
        {
	        // Appends each validation error as "Property: message", separated by spaces; for
	        // example, "Invalid." with Email/"required" gives "Invalid. Email: required".
	        return Create(HttpStatusCode.BadRequest, ex.Message + " " + string.Join(" ", ex.ValidationErrors.Select(x => string.Format("{0}: {1}", x.PropertyName, x.ErrorMessage))));
        }
    }
}
