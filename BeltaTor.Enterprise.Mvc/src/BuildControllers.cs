/*
 * Turns bulk-action results into alert messages, and gates enterprise features behind a resolver.
 * BulkResultsMessageBuilder gives one summary alert, followed by one alert per failed item
 * whenever any item failed. HasEnterprisePermissionAttribute fetches the registered
 * IEnterpriseResolver at each authorization check. With DefaultEnterpriseResolver registered, that
 * check always passes.
 */
using System.Security.Principal;
using BeltaTor.Enterprise.Model;
using BeltaTor.Mvc.Localization;
using Pleasant.Web.Mvc.AlertMessenger;
using Pleasant.Web.Mvc.Attributes;
using System.Collections.Generic;
using System.Linq;

namespace BeltaTor.Enterprise.Mvc
{
    /// <summary>
    /// for getting messages from bulk actions
    /// </summary>
    public class BulkResultsMessageBuilder : IBulkResultsMessageBuilder
    {
        /// <summary>
        /// gets the message for bulk actions
        /// </summary>
        /// <param name="objectType">Use BeltaTor_Enterprise_Models_Resources.User etc.</param>
        public IEnumerable<AlertMessage> GetResultsMessage(IEnumerable<BulkExecuteResult> results, string objectType)
        {
            var messages = new List<AlertMessage>();
            // Placeholders are filled in the order success count, type, failure count, type. For
            // example, 3 successes and 1 failure of users fill them as 3, users, 1, users. The
            // results sequence is enumerated several times, so it should be a materialized
            // collection.
            var message = string.Format(BeltaTor_Mvc_Resources.BulkResultMessage, results.Count(x => x.Success), objectType, results.Count(x => !x.Success), objectType);
            // Any failure makes the summary an Alert and adds one alert per failed item with its
            // name and message. With no failures, including an empty input, the single summary is
            // an Info alert.
            if (results.Any(x => !x.Success))
            {
                messages.Add(new AlertMessage(message, null, AlertMessageType.Alert, false, false, true));
                foreach (var item in results.Where(x => !x.Success))
                {
                    messages.Add(new AlertMessage(
                        string.Format(BeltaTor_Mvc_Resources.BulkResultErrorMessage, item.Name, item.Message),
                        null, AlertMessageType.Alert, false, false, true));
                }
            }
            else
            {
                messages.Add(new AlertMessage(message, null, AlertMessageType.Info, false,false, true));
            }

            return messages;
        }
    }


    public class DefaultEnterpriseResolver : IEnterpriseResolver
    {
        public bool UseEnterprise(IPrincipal user)
        {
            // Ignores the principal, so every user counts as enterprise-enabled.
            return true;
        }
    }

    public class HasEnterprisePermissionAttribute : PermissionBaseAttribute
    {
        protected override AuthorizeUser IsAuthorized(IPrincipal user)
        {
            // Denied users get NotLicensed rather than a general refusal, so the outcome reads as
            // a licensing matter.
            if(!DependencyResolver.GetInstance<IEnterpriseResolver>().UseEnterprise(user))
                return AuthorizeUser.NotLicensed;

            return AuthorizeUser.OK;
        }
    }
}
