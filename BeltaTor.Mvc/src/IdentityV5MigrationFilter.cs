/*
 * A global MVC action filter that, while registered, sends every request to the CompleteMigration
 * action in the Users area. It replaces the result of any other action with a redirect before that
 * action runs. The static Add and Remove methods switch this on and off through
 * GlobalFilters.Filters.
 */
using System.Linq;
using System.Web.Mvc;
using System.Web.Routing;
using Pleasant.Extensions;
using BeltaTor.Model;

namespace BeltaTor.Mvc {
    public class IdentityV5MigrationFilter : IMvcFilter, IActionFilter {
        private const string NewController = "CompleteMigration";
        private const string NewAction = "CompleteMigration";
        private const string NewArea = "Users";

        public bool AllowMultiple {
            get { return false; }
        }

        public int Order {
            // A low Order value places this filter ahead of filters with a higher Order in the
            // same scope.
            get { return -99; }
        }

        public virtual void OnActionExecuting(ActionExecutingContext filterContext) {
            var actionDescriptor = filterContext.ActionDescriptor;
            var actionName = actionDescriptor.ActionName;
            var controllerName = actionDescriptor.ControllerDescriptor.ControllerName;
            // The match is an exact, case-sensitive comparison, so only the target action itself
            // is let through; without this check the redirect target would redirect to itself
            // forever.
            if (!(controllerName == NewController &&
                  actionName == NewAction)) {
                filterContext.Result = new RedirectToRouteResult(
                    new RouteValueDictionary(new {
                        controller = NewController,
                        action = NewAction,
                        area = NewArea
                    }));
            }
        }

        public void OnActionExecuted(ActionExecutedContext filterContext) {
        }

        public static void Remove() {
            // ToList copies the matches first, because removing entries while enumerating the
            // filter collection would fail; every registered instance is removed.
            GlobalFilters.Filters
                .Select(a => a.Instance)
                .OfType<IdentityV5MigrationFilter>()
                .ToList()
                .ForEach(a => GlobalFilters.Filters.Remove(a));
        }

        public static void Add() {
            // No duplicate check is made, so two calls register two instances; Remove clears both.
            GlobalFilters.Filters.Add(new IdentityV5MigrationFilter());
        }
    }
}
