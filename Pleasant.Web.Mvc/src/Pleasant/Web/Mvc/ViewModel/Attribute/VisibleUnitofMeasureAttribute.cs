/*
 * Flag telling whether a field or property shows its unit of measure; one per member, inherited by
 * subclasses.
 */
using System;

namespace Pleasant.Web.Mvc.ViewModel.Attribute
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class VisibleUnitofMeasureAttribute : System.Attribute
    {
        public bool Visible { get; set; }

        public VisibleUnitofMeasureAttribute(bool visible)
        {
            Visible = visible;
        }
    }
}
