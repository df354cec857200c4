/*
 * Holds a number of decimal places and a midpoint rounding rule that defaults to ToEven, under
 * which 2.5 rounded to 0 places gives 2.
 */
using System;

namespace Pleasant.Web.Mvc.ViewModel.Attribute
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class RoundingPrecisionAttribute : System.Attribute
    {
        public int Places { get; set; }
        public MidpointRounding Method { get; set; }

        public RoundingPrecisionAttribute(int places)
        {
            Places = places;
            Method = MidpointRounding.ToEven;
        }
    }
}
