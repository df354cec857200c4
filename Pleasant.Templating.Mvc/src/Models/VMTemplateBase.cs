/*
 * Template editing view model that copies an ITemplate's fields to and from form properties and
 * keeps its parts as part view models. Loading fills layout and data names from the model's layout
 * and data objects, and builds Parts through the part factory. Saving resolves the layout and data
 * type strings back to types and hands each part's values to its matching model part.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using MelveTec;
using Pleasant.Extensions;
using Pleasant.Web.Mvc.ViewModel;
using Pleasant.Web.Mvc.ViewModel.Attribute;

namespace Pleasant.Templating.Mvc.Models
{
	public class VMTemplateBase : VMBase<VMTemplateBase, ITemplate>
	{
		private readonly TemplatePartViewModelFactory _partViewModelFactory;

		/// <summary>
		/// Each map is created once in the constructor, from a lambda over the ITemplate model,
		/// through the base class's ModelMap.
		/// </summary>
		private ModelMap IdMap;
		private ModelMap VersionMap;
		private ModelMap NameMap;
		private ModelMap ActiveMap;
		private ModelMap LayoutTypeMap;
		private ModelMap DataTypeMap;

		#region Constructor
		public VMTemplateBase(TemplatePartViewModelFactory partViewModelFactory)
			: base(false)
		{
			IdMap = ModelMap(m => m.Id);
			VersionMap = ModelMap(m => m.RecordVersion);
			NameMap = ModelMap(m => m.Name);
			ActiveMap = ModelMap(m => m.Active);
			LayoutTypeMap = ModelMap(m => Pleasant.Extensions.TypeExtensions.SimpleAssemblyQualifiedName(m.LayoutType));
			// The null check lets a template with no data type map to null, while the layout type
			// is converted without one.
			DataTypeMap = ModelMap(m => m.DataType == null ? null : Pleasant.Extensions.TypeExtensions.SimpleAssemblyQualifiedName(m.DataType));
			_partViewModelFactory = partViewModelFactory;
		}

		public VMTemplateBase()
			: base(false)
		{

			IdMap = ModelMap(m => m.Id);
			VersionMap = ModelMap(m => m.RecordVersion);
			NameMap = ModelMap(m => m.Name);
			ActiveMap = ModelMap(m => m.Active);
			LayoutTypeMap = ModelMap(m => Pleasant.Extensions.TypeExtensions.SimpleAssemblyQualifiedName(m.LayoutType));
			DataTypeMap = ModelMap(m => m.DataType == null ? null : Pleasant.Extensions.TypeExtensions.SimpleAssemblyQualifiedName(m.DataType));

		}

		#endregion

		[Required]
		public int Version
		{
			get;
			set;
		}

		[DisplayName("Template Name")]
		[Required]
		public string Name
		{
			get;
			set;
		}

		[DisplayName("Use as default?")]
		public bool Active
		{
			get;
			set;
		}

		[NoAutoSave]
		[Required]
		public string LayoutType
		{
			get;
			set;
		}

		[ReadOnly(true)]
		public string LayoutName { get; set; }

		[ReadOnly(true)]
		public string LayoutDescription { get; set; }

		[DisplayName("Data")]
		[NoAutoSave]
		public string DataType
		{
			get;
			set;
		}

		[ReadOnly(true)]
		public string DataName { get; set; }

		[ReadOnly(true)]
		public string DataDescription { get; set; }

		public IList<VMTemplatePartBase> Parts
		{
			get;
			set;
		}

		protected override void DoSpecialLoadFromModel(ITemplate model, bool displayFieldsOnly)
		{
			var layout = model.TemplateLayout;
			if (layout != null)
			{
				LayoutName = layout.Name;
				LayoutDescription = layout.Description;
			}
			var data = model.TemplateData;
			if (data != null)
			{
				DataName = data.Name;
				DataDescription = data.Description;
			}
			// A display-only load reuses the existing Parts and only refreshes their display
			// fields, so Parts must already hold a full load's result.
			if (displayFieldsOnly)
			{
				Parts.ForEach(p => p.RefreshDisplayFields(DataScope.CurrentRepository));
				return;
			}
			// A full load rebuilds Parts in the model's OrderedParts order, one view model per
			// part.
			Parts = model.OrderedParts.Select(_partViewModelFactory.FromModel).ToList();
		}

		protected override void DoSpecialSaveToModel(ITemplate model)
		{
			// A null or empty DataType clears the model's data type; Type.GetType returns null for
			// a name it cannot resolve.
			model.DataType = (!string.IsNullOrEmpty(DataType) ? System.Type.GetType(DataType) : null);
			model.LayoutType = System.Type.GetType(LayoutType);

			// Parts are matched by content type name; model parts with no match stay unchanged,
			// and two view-model parts with the same content type make SingleOrDefault throw.
			foreach (var part in model.Parts)
			{
				var vmPart = Parts.SingleOrDefault(p => p.ContentType == part.ContentType.SimpleAssemblyQualifiedName());
				if (vmPart != null)
				{
					vmPart.SaveToModel(part);
				}
			}
		}


	}

}
