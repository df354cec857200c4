// Stand-in for Kendo.Mvc (not served here): how widgets write their settings into the page. An application may
// register its own IJavaScriptInitializer in the MVC dependency resolver to change the serializer.
using System.Web.Script.Serialization;

namespace Kendo.Mvc.Infrastructure
{
    public interface IJavaScriptSerializer
    {
        string Serialize(object value);
    }

    public interface IJavaScriptInitializer
    {
        IJavaScriptSerializer CreateSerializer();
    }

    public class JavaScriptInitializer : IJavaScriptInitializer
    {
        /// <summary>By default, System.Web's JavaScriptSerializer.</summary>
        public virtual IJavaScriptSerializer CreateSerializer()
        {
            return new DefaultJavaScriptSerializer();
        }

        private class DefaultJavaScriptSerializer : IJavaScriptSerializer
        {
            public string Serialize(object value)
            {
                return new JavaScriptSerializer().Serialize(value);
            }
        }
    }
}
