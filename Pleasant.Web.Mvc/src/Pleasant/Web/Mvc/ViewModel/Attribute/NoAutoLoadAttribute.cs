/*
 * Marker attribute with no data: only its presence on a property counts, at most once.
 */
using System;

namespace Pleasant.Web.Mvc.ViewModel.Attribute
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class NoAutoLoadAttribute : System.Attribute
    {
    }
}
