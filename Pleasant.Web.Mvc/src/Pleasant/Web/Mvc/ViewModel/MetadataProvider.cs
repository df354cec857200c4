/*
 * Extends MVC's data annotations metadata with the HtmlPropertiesAttributeBase attributes found on
 * a model or property. After the base metadata is built, those attributes are grouped by class
 * name and stored in AdditionalValues under that name. A group is stored as a list when its class
 * allows multiple uses or declares no AttributeUsage, and as its first attribute alone otherwise.
 */
using Pleasant.Web.Mvc.ViewModel.Attribute;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web.Mvc;

namespace Pleasant.Web.Mvc.ViewModel
{
    public class MetadataProvider : DataAnnotationsModelMetadataProvider
    {
        protected override ModelMetadata CreateMetadata(
            IEnumerable<System.Attribute> attributes,
            Type containerType,
            Func<object> modelAccessor,
            Type modelType,
            string propertyName)
        {

            var metadata = base.CreateMetadata(attributes,
                    containerType, modelAccessor, modelType, propertyName);

            // Copy all HtmlPropertiesAttributeBase
            attributes.OfType<HtmlPropertiesAttributeBase>()
                      .GroupBy(c => c.GetType().Name)
                      .ToList()
                      .ForEach(g =>
            {
                // Usage is read from the first attribute of each group; grouping is by short class
                // name, so same-named classes from two namespaces share one key.
                var multipleAttribute = g.First().GetType()
                                         .GetCustomAttributes(true)
                                         .OfType<AttributeUsageAttribute>()
                                         .FirstOrDefault();

                if (multipleAttribute == null || multipleAttribute.AllowMultiple)
                    metadata.AdditionalValues.Add(g.Key, g.ToList());
                else
                    metadata.AdditionalValues.Add(g.Key, g.First());
            });

            return metadata;
        }
    }
}
