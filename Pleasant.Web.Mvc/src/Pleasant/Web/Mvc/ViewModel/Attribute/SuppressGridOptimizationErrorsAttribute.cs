using System;
using System.Linq;

namespace Pleasant.Web.Mvc.ViewModel.Attribute
{
    /// <summary>
    /// Prevents the grid optimizer from triggering warnings. These warnings are
    /// purely cosmetic.
    /// 
    /// Grid warnings will be suppressed when this attribute is on the ViewModel, or
    /// the property. 
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Class | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public class SuppressGridOptimizationErrorsAttribute : System.Attribute
    {
        /// <summary>
        /// Optionally states a reason for later reference.
        /// </summary>
        public string Reason { get; set; }
    }
}
