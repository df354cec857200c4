using System;

namespace Pleasant.Web.Mvc.ViewModel.Attribute
{
    /// <summary>
    /// Read Exceptions occuring while converting property values will be ignored. Useful for debugging.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple= false, Inherited = true)]
    public class IgnoreReadExceptionsAttribute : System.Attribute
    {
    }
}
