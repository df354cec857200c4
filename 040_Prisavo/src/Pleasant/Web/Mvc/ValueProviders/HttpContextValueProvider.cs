using System.Web;
using Pleasant.Core.ValueProviders;

namespace Pleasant.Web.Mvc.ValueProviders
{
    /// <summary>
    /// Value lives in HttpContext.Items, so it is per request and needs a current HttpContext.
    /// </summary>
    public class HttpContextValueProvider<T> : IGlobalValueProvider<T>
    {
        public T Value
        {
            get
            {
                // Every closed type T shares one key, so any provider here reads what the last one
                // stored.
                return (T)HttpContext.Current.Items[_key];
            }
            set
            {
                HttpContext.Current.Items[_key] = value;
            }
        }

        private string _key = "PleasantValueProvider";
    }
}
