/*
 * Turns bulk-operation results into alert messages: a summary with success and failure counts,
 * plus one message per failed item.
 */
using System.Collections.Generic;
using System.Linq;
using BeltaTor.Enterprise.Mvc;
using BeltaTor.Enterprise.Model;
using BeltaTor.Mvc.Localization;
using Pleasant.Web.Mvc.AlertMessenger;

namespace BelriZo.Website
{
    public class BulkResultsMessageBuilder : IBulkResultsMessageBuilder
    {
        public IEnumerable<AlertMessage> GetResultsMessage(IEnumerable<BulkExecuteResult> results, string objectType)
        {
            var alerts = new List<AlertMessage>();

            // Example: 3 successes and 1 failure with objectType "User" fill the placeholders as
            // 3, "User", 1, "User". The results are enumerated by both Counts, by Any and by
            // Where, so a lazy sequence runs once for each.
            var message = string.Format(
                BeltaTor_Mvc_Resources.BulkResultMessage,
                results.Count(x => x.Success),
                objectType,
                results.Count(x => !x.Success),
                objectType);

            // Any failure turns the summary into an alert and adds one alert per failed item;
            // empty results give a success alert with both counts zero.
            if (results.Any(x => !x.Success))
            {
                alerts.Add(new AlertMessage(message, null, AlertMessageType.Alert, false, false, true));
                foreach (var result in results.Where(x => !x.Success))
                {
                    // Each failed result's Name and Message fill the error resource's two
                    // placeholders.
                    alerts.Add(new AlertMessage(string.Format(BeltaTor_Mvc_Resources.BulkResultErrorMessage, result.Name, result.Message), null, AlertMessageType.Alert, false, false, true));
                }
            }
            else
            {
                alerts.Add(new AlertMessage(message, null, AlertMessageType.Success, false, false, true));
            }

            return alerts;
        }
    }
}
