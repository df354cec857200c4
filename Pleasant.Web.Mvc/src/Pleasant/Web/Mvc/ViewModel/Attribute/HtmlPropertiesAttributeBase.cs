/*
 * Base for attributes whose properties become HTML attributes: HtmlAttributes reads each property
 * that TypeDescriptor reports for the concrete attribute into a dictionary keyed by property name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace Pleasant.Web.Mvc.ViewModel.Attribute
{
    public abstract class HtmlPropertiesAttributeBase : System.Attribute
    {
        public IDictionary<string, object> HtmlAttributes()
        {
            var result = new Dictionary<string, object>();
            var descriptors = TypeDescriptor.GetProperties(this);
            foreach (PropertyDescriptor prop in descriptors)
            {
                result[prop.Name] = prop.GetValue(this);
            }
            return result;
        }
    }
}
