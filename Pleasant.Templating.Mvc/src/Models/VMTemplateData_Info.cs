/*
 * Read-only name, description and type-name rows for template data choices. The first list form
 * sorts by name and puts a fixed "No Data" entry first; the second keeps only data that accepts a
 * given input type, in input order, with no default entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Pleasant.Extensions;

namespace Pleasant.Templating.Mvc.Models
{
    [ReadOnly(true)]
    public class VMTemplateData_Info
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public string Type { get; set; }

        public static VMTemplateData_Info FromData(ITemplateData data)
        {
            return new VMTemplateData_Info()
            {
				Name = data.Name,
				Description = data.Description,
				Type = data.GetType().SimpleAssemblyQualifiedName(),
            };
        }

        public static IEnumerable<VMTemplateData_Info> FromDatas(IEnumerable<ITemplateData> datas)
        {
            if (datas != null)
                return DefaultItemList.Concat(datas.OrderBy(l => l.Name).Select(FromData));
            return DefaultItemList;
        }

        public static IEnumerable<VMTemplateData_Info> FromDatas(IEnumerable<ITemplateData> templateDatas, Type inputType)
        {
            if (templateDatas != null)
            {
                return templateDatas
					.Where(d => WillAcceptInput(d, inputType))
					.Select(FromData);
            }
            return Enumerable.Empty<VMTemplateData_Info>();
        }

        /// <summary>
        /// A new one-item array is built on each read, with Type set to "None".
        /// </summary>
        private static IEnumerable<VMTemplateData_Info> DefaultItemList
        {
            get
            {
                return new[] 
                { 
                    new VMTemplateData_Info()
                    {
                        Name = "No Data",
						Description = "Create a static template that does not use any data to customize it.",
						Type = "None"
                    }

                };
            }
        }
        /// <summary>
        /// Data whose Accepts is null matches only a null input type; otherwise, for example,
        /// Accepts of object matches any non-null input, because IsAssignableFrom returns false for
        /// null.
        /// </summary>
        private static bool WillAcceptInput(ITemplateData templateData, Type inputType)
        {
            var templateDataType = templateData.Accepts;
            if (templateDataType == null)
                return inputType == null;
            return templateDataType.IsAssignableFrom(inputType);
        }
    }
}
