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
                // Each closed type T has its own key, so providers for different types keep
                // separate values.
                return (T)HttpContext.Current.Items[_key];
            }
            set
            {
                HttpContext.Current.Items[_key] = value;
            }
        }

        private string _key = "PleasantValueProvider" + typeof(T).AssemblyQualifiedName;
    }
}
