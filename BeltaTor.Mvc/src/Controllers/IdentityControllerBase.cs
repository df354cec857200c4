/*
 * Serves as the base for the identity controllers and holds the identity and MVC configurations,
 * both checked for null at construction. The MVC configuration is built immediately, while the
 * identity configuration is built lazily on first use. A second constructor resolves both
 * configuration sources from the MVC dependency resolver and keeps a context provider, which
 * Context calls with the request's OWIN context. Helpers look up the signed-in user through the
 * OWIN dependency resolver, redirect to the configured login path, and run an action with shared
 * error handling that turns failures into alerts or model errors. Another helper packages
 * ModelState errors and pending alerts into a JSON reply.
 */
using MelveTec;
using Pleasant.Extensions;
using CommonServiceLocator;
using Pleasant.Web.Mvc.AlertMessenger;
using Pleasant.Web.Mvc.ControllerBases;
using BeltaTor.DirectoryServices;
using BeltaTor.Mvc.Localization;
using BeltaTor.Owin;
using Pleasant.Logging;
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;

namespace BeltaTor.Mvc.Controllers
{
    public abstract class IdentityControllerBase : PleasantController
    {
        private readonly Lazy<IIdentityConfiguration> _identityConfiguration;

        protected IIdentityConfiguration IdentityConfiguration
        {
            get { return _identityConfiguration.Value; }
        }

        protected IIdentityMvcConfiguration MvcConfiguration { get; private set; }

        protected IdentityControllerBase(IIdentityConfigurationSource identityConfigurationSource, IIdentityMvcConfigurationSource mvcConfigurationSource)
        {
            if (identityConfigurationSource == null)
            {
                throw new ArgumentNullException("identityConfigurationSource");
            }

            if (mvcConfigurationSource == null)
            {
                throw new ArgumentNullException("mvcConfigurationSource");
            }

            // Passing the method group defers Build until IdentityConfiguration is first read.
            // Lazy's default mode runs it at most once per controller instance, even across
            // threads.
            _identityConfiguration = new Lazy<IIdentityConfiguration>(identityConfigurationSource.Build);
            this.MvcConfiguration = mvcConfigurationSource.Build();
        }

        /// <summary>
        /// For the controllers that work through the request's operation context; the configuration sources
        /// come from the dependency resolver.
        /// </summary>
        protected IdentityControllerBase(IIdentityMvcOperationContextProvider contextProvider)
            : this(DependencyResolver.Current.GetService<IIdentityConfigurationSource>(), DependencyResolver.Current.GetService<IIdentityMvcConfigurationSource>())
        {
            // Controllers built with the first constructor leave the provider null, so only
            // controllers built with this constructor may read Context.
            _contextProvider = contextProvider ?? throw new ArgumentNullException(nameof(contextProvider));
        }

        private readonly IIdentityMvcOperationContextProvider _contextProvider;

        /// <summary>
        /// The acting user and configuration of the request, for the calls that take an operation context.
        /// </summary>
        protected IIdentityMvcOperationContext Context
        {
            // Build is called again on every read of Context, with the current request's OWIN
            // context.
            get { return _contextProvider.Build(HttpContext.GetOwinContext()); }
        }

        protected TUser GetActiveUser<TUser>(DataRepository repo) where TUser : class, Model.IUser
        {
            // The locator for the requested user type is resolved on each call from the OWIN
            // context's resolver, and it is given the repository and the current principal.
            return HttpContext.GetOwinContext().GetDependencyResolver().GetInstance<IUserLocator<TUser>>().GetUser(repo, this.User, false);
        }

        [NonAction]
        protected ActionResult RedirectToSignIn(string returnUrl = null)
        {
            var authenticationOptions = HttpContext.GetOwinContext().GetIdentityAuthenticationOptions();
            // For example, with login path /Account/Login, parameter ReturnUrl and returnUrl
            // /a?b=1, the path becomes /Account/Login?ReturnUrl=%2fa%3fb%3d1. A null or empty
            // returnUrl yields the bare login path.
            var path = string.IsNullOrEmpty(returnUrl) ? authenticationOptions.LoginPath : string.Format("{0}?{1}={2}",
                authenticationOptions.LoginPath, HttpUtility.UrlEncode(authenticationOptions.ReturnUrlParameter),
                HttpUtility.UrlEncode(returnUrl));

            return this.Redirect(path);
        }

        [NonAction]
        protected ActionResult HandleIdentityAction(Func<ActionResult> action, Func<ActionResult> onError)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            if (onError == null)
            {
                throw new ArgumentNullException("onError");
            }

            // The action runs only when ModelState is valid; an invalid state skips it and falls
            // through to onError. Exceptions other than the three caught types propagate to the
            // caller.
            try
            {
                if (this.ModelState.IsValid)
                {
                    return action();
                }
            }
            catch (AggregateException aggregateException)
            {
                var logger = LogManager.GetCurrentClassLogger();
                aggregateException.AddContext(HttpContext);
                logger.Error(aggregateException);

                // With a debugger attached, the whole exception is shown; otherwise the user sees
                // a summary of the messages.
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    AlertMessenger.Exception(aggregateException, true);
                }
                else
                {
                    var stringBuilder = new StringBuilder();

                    // Flatten unwraps nested AggregateExceptions, so each line holds one leaf
                    // exception's message, followed by its direct inner exception's message if
                    // there is one.
                    foreach (var exception in aggregateException.Flatten().InnerExceptions)
                    {
                        stringBuilder.Append(exception.Message);

                        if (exception.InnerException != null)
                        {
                            stringBuilder.AppendFormat(" {0}", exception.InnerException.Message);
                        }

                        stringBuilder.AppendLine();
                    }

                    AlertMessenger.Send(aggregateException.Message, stringBuilder.ToString(), AlertMessageType.Error, true, false);
                }
                return onError();
            }
            catch (IdentityOperationException operationException)
            {
                var logger = LogManager.GetCurrentClassLogger();
                operationException.AddContext(HttpContext);
                logger.Error(operationException);

                if (System.Diagnostics.Debugger.IsAttached)
                {
                    AlertMessenger.Exception(operationException, true);
                }
                else
                {
                    AlertMessenger.Error(operationException.Message);
                }
                return onError();
            }
            catch (IdentityValidationException validationException)
            {
                // Each validation error is attached to its property key in ModelState, and the
                // method then falls through to onError so the returned view can display them.
                foreach (var error in validationException.ValidationErrors)
                {
                    ModelState.AddModelError(error.PropertyName, error.ErrorMessage);
                }
            }

            return onError();
        }

        [NonAction]
        protected JsonResult AjaxAlert(object data = null)
        {
            // Each ModelState key that has errors becomes one error alert titled by the key, with
            // its messages joined by spaces.
            foreach (var keyValuePair in this.ModelState.Select(x => new { x.Key, x.Value.Errors }).Where(x => x.Errors.Any()))
            {
                AlertMessenger.Error(keyValuePair.Key, string.Join(" ", keyValuePair.Errors.Select(x => x.ErrorMessage)));
            }

            // RetrieveMessages returns the alerts queued in this request, including those just
            // added, so the client receives them with the data.
            return Json(new
                {
                    Data = data,
                    AlertMessages = HttpContext.MvcAlertMessenger().RetrieveMessages(),
                });
        }
    }
}
