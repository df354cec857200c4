/*
 * Marks a measure field or property with a display unit and the "UnitTextBox" UI hint. The
 * constructor accepts only a DisplayUnit type and reads that type's public static Instance
 * property, so the type must declare one. AvailableUnits asks DisplayMap again and builds a new
 * list on each read.
 */
using Pleasant.Numeric.Measures;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace Pleasant.Web.Mvc.ViewModel.Attribute
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class DisplayUnitAttribute : UIHintAttribute
    {
        public DisplayUnit DisplayUnit { get; protected set; }
        public IList<UnitDynamic> AvailableUnits 
        { 
            get { return DisplayMap.Instance.AvailableUnits(DisplayUnit).ToList(); } 
        }

        public DisplayUnitAttribute(Type displayUnitType) : base("UnitTextBox")
        {
            if(!typeof(DisplayUnit).IsAssignableFrom(displayUnitType))
                throw new Exception("DisplayUnitAttribute prameter must be a subclass of DisplayUnit");

            DisplayUnit = (DisplayUnit)displayUnitType.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public).GetValue(null);
        }
    }
}
