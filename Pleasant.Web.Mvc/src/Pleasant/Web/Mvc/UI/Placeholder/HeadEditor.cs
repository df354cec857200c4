/*
 * Collects distinct display units and, when rendered, writes one script block that stores a
 * JavaScript conversion to and from the standard unit for each of them, keyed by the unit's string
 * form. Units are added through the two RegisterDisplayUnit overloads, then ToHtmlString or
 * ToString renders them. If no unit is registered, nothing is written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.IO;
using Pleasant.Numeric.Measures;
using Pleasant.Extensions;

namespace Pleasant.Web.Mvc.UI.Placeholder
{
    /// <summary>
    /// Collects script blocks if head requires them; like outputting unit details
    /// </summary>
    public class HeadEditor : IPlaceholder, IHtmlString
    {
        /// <summary>
        /// A string unique to this type, built from its assembly-qualified name.
        /// </summary>
        public static readonly string Key = typeof(HeadEditor).AssemblyQualifiedName;
        
        public IList<UnitDynamic> EditorDisplayUnits { get; protected set; }
       
        public HeadEditor()
        {
            EditorDisplayUnits = new List<UnitDynamic>();
        }

        public HeadEditor RegisterDisplayUnit(IList<UnitDynamic> units)
        {
            units.ForEach(u => RegisterDisplayUnit(u));
            return this;
        }

        public HeadEditor RegisterDisplayUnit(UnitDynamic unit)
        {
            // Duplicates are skipped by Contains, so UnitDynamic equality decides what counts as
            // the same unit, and first-registration order is kept.
            if(!EditorDisplayUnits.Contains(unit))
            {
                EditorDisplayUnits.Add(unit);
            }
            return this;
        }

        public void RenderDisplayUnits(TextWriter writer)
        {
            var displayUnits = new Dictionary<string, object>();
            // Returning here means no empty script tag is written when no unit is registered.
            if (!EditorDisplayUnits.Any()) return;

            // One builder is shared by both conversions of every unit, which is why Reset is
            // called before each expression is built.
            var expressionBuilder = new JavascriptExpressionBuilder("a");
            
            EditorDisplayUnits.ForEach(du =>
            {
                expressionBuilder.Reset();
                du.ToStandardUnit.ToExpression(expressionBuilder);
                var toStandardUnit = expressionBuilder.ToString();

                expressionBuilder.Reset();
                // The inverse of the to-standard conversion gives the standard-to-display
                // direction.
                du.ToStandardUnit.Inverse().ToExpression(expressionBuilder);
                var toDisplayUnit = expressionBuilder.ToString();

                // Keyed by du.ToString(), so distinct units with the same string form leave only
                // the last entry; bfn holds the to-standard expression and dfn its inverse.
                displayUnits[du.ToString()] = new { idx = du.ToString(), bfn=toStandardUnit , dfn=toDisplayUnit };
            });

            var s = new System.Web.Script.Serialization.JavaScriptSerializer();
            writer.WriteLine("<script type=\"text/javascript\">");
            // The serialized dictionary is assigned through dojo.setObject, so dojo must already
            // be loaded on the page when this script runs.
            writer.WriteLine("dojo.setObject('pleasant.unit._unitDetails',{0});", s.Serialize(displayUnits));
            writer.WriteLine("</script>");
        }

        public string ToHtmlString()
        {
            var sw = new StringWriter();
            RenderDisplayUnits(sw);
            return sw.ToString();
        }

        public override string ToString()
        {
            return ToHtmlString();
        }
    }
}
