using System;
using System.Web;
using System.Web.Mvc;

using MelveTec;
using BeltaTor;
using BeltaTor.Context;
using BeltaTor.Model;
using Pleasant.Extensions;
using CommonServiceLocator;

namespace Pleasant.Web.Mvc.ControllerBases
{
    /// <summary>
    /// Holds one lazily built operation context per controller instance, replaced when the
    /// authenticated principal changes and disposed when execution ends.
    /// </summary>
    public abstract class PleasantController<TContext> : PleasantController
        where TContext : class, IOperationContext
    {
        protected TContext Context
        {
            get
            {
                // The cached context is tied to the principal it was built for; after sign-in or
                // sign-out mid-request it is disposed and rebuilt so callers never see the
                // previous user.
                if (this.ContextInstance != null && this.ShouldRefreshContext(this.ContextInstance))
                {
                    (this.ContextInstance as IDisposable)?.Dispose();
                    this.ContextInstance = null;
                }

                // Builds on first access and after any refresh; BuildContext is called at most
                // once per distinct acting user.
                return this.ContextInstance ?? (this.ContextInstance = this.BuildContext());
            }
        }

        /// <summary>
        /// Uses reference or override equality of the OWIN principal against the context's
        /// ActingUser, so a context whose ActingUser was substituted with an empty principal is
        /// rebuilt on every access.
        /// </summary>
        protected virtual bool ShouldRefreshContext(TContext currentContext)
        {
            return !HttpContext.GetOwinContext().Authentication.User.Equals(currentContext.ActingUser);
        }

        protected abstract TContext BuildContext();

        /// <summary>
        /// Called as the handler execution ends, with the passed-in async result being the one that was tied
        /// to the beginning of execution.
        /// This method allows implementers to override what happens when execution ends (including something as simple
        /// as pushing in a using statement after the call to <see cref="PleasantController.BeginExecute"/>.)
        /// </summary>
        /// <param name="asyncResult">The async result that was attached to the beginning of execution,
        /// now it is time to end execution.</param>
        protected override void EndExecute(IAsyncResult asyncResult)
        {
            (this.ContextInstance as IDisposable)?.Dispose();
            // Clearing the field after disposal makes any later access within this controller
            // build a fresh context instead of returning a disposed one.
            this.ContextInstance = null;
            base.EndExecute(asyncResult);
        }

        private TContext ContextInstance { get; set; }

        protected TUser GetActiveUser<TUser>(DataRepository repo)
            where TUser : class, IUser
        {
            // Resolves the user locator from the OWIN dependency resolver on each call; the final
            // false argument is passed through unchanged to GetUser.
            return this.HttpContext.GetOwinContext().GetDependencyResolver().GetInstance<IUserLocator<TUser>>().GetUser<TUser>(repo, this.User, false);
        }
    }
}
