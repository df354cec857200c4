/*
 * Summary rows for existing templates, used as a selection list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pleasant.Extensions;

namespace Pleasant.Templating.Mvc.Models
{
	public class VMTemplateInstance_Info
	{
		public Guid? Id { get; set; }

		public string Name { get; set; }

		public bool Active { get; set; }

		public string LayoutType { get; set; }

		public string DataType { get; set; }

		public static VMTemplateInstance_Info FromTemplate(ITemplate template)
		{
			return new VMTemplateInstance_Info()
			{
				Id = template.Id,
				Name = template.Name,
				Active = template.Active,
				LayoutType = template.LayoutType.SimpleAssemblyQualifiedName(),
				DataType = template.DataType.SimpleAssemblyQualifiedName()
			};
		}

		/// <summary>
		/// A placeholder with a null Id is always inserted first, so a null or empty input still
		/// returns a one-item list.
		/// </summary>
		public static IEnumerable<VMTemplateInstance_Info> FromTemplates(IEnumerable<ITemplate> templates)
		{
			var list = templates == null ? Enumerable.Empty<VMTemplateInstance_Info>().ToList() : templates.Select(FromTemplate).ToList();
			list.Insert(0, new VMTemplateInstance_Info() { Id = null, Name = "Current Active / Default", Active = false, LayoutType = "", DataType = "" });
			return list;
		}

	}
}
