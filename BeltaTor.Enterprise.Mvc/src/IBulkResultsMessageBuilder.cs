/*
 * Declares an injectable contract that turns bulk execution results for a named object type into
 * alert messages.
 */
using System.Collections.Generic;
using Pleasant.DependencyInjection;
using BeltaTor.Enterprise.Model;
using Pleasant.Web.Mvc.AlertMessenger;

namespace BeltaTor.Enterprise.Mvc {
    [Injectable]
    public interface IBulkResultsMessageBuilder {
        IEnumerable<AlertMessage> GetResultsMessage(IEnumerable<BulkExecuteResult> results, string objectType);
    }
}
