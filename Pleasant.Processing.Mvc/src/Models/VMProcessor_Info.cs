/*
 * Builds read-only display descriptions of processors relative to a given input type.
 * FromProcessors keeps only the processors that accept that input and projects each one through
 * FromProcessor. FromProcessor records the simple assembly-qualified type name, the name of the
 * yielded type or the text "none", and the name and description.
 */
using Pleasant.Web.Mvc.ViewModel;
using Pleasant.Web.Mvc.ViewModel.Attribute;
using System.Linq;
using Pleasant.Extensions;
using System.Collections.Generic;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Pleasant.Processing.Mvc.Models
{
    [ReadOnly(true)]
    public class VMProcessor_Info
    {
        /// <summary>
        /// Gets or sets the type of the processor.
        /// </summary>
        /// <value>The type of the processor.</value>
        public string ProcessorType { get; set; }

        public string YieldType { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        public string Description { get; set; }

        public static VMProcessor_Info FromProcessor(IProcessor processor, Type inputType)
        {
            return new VMProcessor_Info
            {
                ProcessorType = processor.GetType().SimpleAssemblyQualifiedName(),
                YieldType = (processor.YieldsFor( inputType) == null) ? "none" : processor.YieldsFor(inputType).Name,
                Name = processor.Name, 
                Description = processor.Description
            };
        }

        public static IEnumerable<VMProcessor_Info> FromProcessors(
            IEnumerable<IProcessor> processors,
            Type inputType)
        {
            // A null processor sequence yields an empty result instead of an exception.
            if (processors != null)
            {
                // The query is deferred, so Accepts and FromProcessor run again each time the
                // result is enumerated.
                return processors.Where( p => p.Accepts( inputType ) ).Select(p => FromProcessor(p, inputType));
            }
            else
            {
                return Enumerable.Empty<VMProcessor_Info>();
            }
        }
    }
}
