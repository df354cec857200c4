/*
 * Fills a template string with named values using an NVelocity engine. Create sets up a fresh
 * context and an initialised engine and stores the template text. RegData adds values to the
 * context, and MergeTemplate evaluates the stored text against whatever has been registered by
 * then, so register values before merging.
 */
using System;
using NVelocity.App;
using NVelocity;
using NVelocity.Context;
using System.IO;
using Commons.Collections;

namespace Pleasant.Reporting
{
    public class TemplateManager
    {
        internal VelocityEngine velocityengine;
        internal string reportstring;
        internal VelocityContext context;

        public static TemplateManager Create(string reportString)
	    {
            ExtendedProperties p = new ExtendedProperties();
            // The commas in the type name become semicolons so that the property value is not
            // split into a list at each comma.
            p.AddProperty("userdirective", typeof(RandomChoice).AssemblyQualifiedName.Replace(",", ";"));
		    return Create(reportString, p);
	    }

        public static TemplateManager Create(string reportString, ExtendedProperties extendedProperties)
        {
            TemplateManager tm = new TemplateManager();
            tm.context = new VelocityContext();
            tm.velocityengine = new VelocityEngine();
            // A null set of properties falls back to the engine's default settings.
            if (extendedProperties != null)
                tm.velocityengine.Init(extendedProperties);
            else
                tm.velocityengine.Init();
            tm.reportstring = reportString;
            return tm;
        }

        public void RegData(string name, object o)
        {
            this.context.Put(name, o);
        }

	    public string MergeTemplate()
	    {
            StringWriter writer = new StringWriter();
            velocityengine.Evaluate(context, writer, null, reportstring);
            writer.Flush();
		    writer.Close();
		    return writer.ToString();
	    }
    }
}
