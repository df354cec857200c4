/*
 * Razor base pages that expose the current request's alert messenger. For both the untyped and the
 * model-typed page, the two properties return the same MvcAlertMessenger() object, once as a
 * messenger and once as a message queue.
 */
using System.Web.Mvc;
using Pleasant.Web.Mvc.AlertMessenger;
using Pleasant.Extensions;

namespace Pleasant.Web.Mvc.ViewPage
{
	public abstract class PleasantWebViewPage : WebViewPage
	{
		protected virtual IAlertMessenger AlertMessenger
		{
			get
			{
				return Context.MvcAlertMessenger();
			}
		}

		protected virtual IAlertMessageQueue AlertMessageQueue
		{
			get
			{
				return Context.MvcAlertMessenger();
			}
		}
	}

	public abstract class PleasantWebViewPage<TModel> : WebViewPage<TModel>
	{
		protected virtual IAlertMessenger AlertMessenger
		{
			get
			{
				return Context.MvcAlertMessenger();
			}
		}

		protected virtual IAlertMessageQueue AlertMessageQueue
		{
			get
			{
				return Context.MvcAlertMessenger();
			}
		}
	}
}
