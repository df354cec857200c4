/*
 * Property marker with no data, at most one per property and inherited by subclasses.
 */
using System;

namespace Pleasant.Web.Mvc.ViewModel.Attribute
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class NoAutoSaveAttribute : System.Attribute
    {
    }
}
