using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using Pleasant.Web.Mvc.ViewModel;
using Pleasant.Web.Mvc.ViewModel.Attribute;

namespace Pleasant.Templating.Mvc.Models
{
	/// <summary>
	/// View model for the content of one template part: the content is edited, the part's type
	/// (posted back as ContentType, which picks the part view model) and its name and description
	/// are shown.
	/// </summary>
	public class VMTemplatePartBase : VMBase<VMTemplatePartBase, ITemplateContent>
	{
		private ModelMap IdMap;
		private ModelMap VersionMap;
		private ModelMap ContentMap;
		private ModelMap ContentTypeMap;

		public VMTemplatePartBase()
			: base(false)
		{
			IdMap = ModelMap(m => m.Id);
			VersionMap = ModelMap(m => m.RecordVersion);
			ContentMap = ModelMap(m => m.Content);
			ContentTypeMap = ModelMap(m => Pleasant.Extensions.TypeExtensions.SimpleAssemblyQualifiedName(m.ContentType));
		}

		public int Version { get; set; }

		[AllowHtml]
		public string Content { get; set; }

		[NoAutoSave]
		public string ContentType { get; set; }

		[ReadOnly(true)]
		public string Name { get; set; }

		[ReadOnly(true)]
		public string Description { get; set; }

		/// <summary>
		/// Whether the editor shows the content as rendered HTML.
		/// </summary>
		[ReadOnly(true)]
		public bool PreviewHtml { get; set; }

		protected override void DoSpecialLoadFromModel(ITemplateContent model, bool displayFieldsOnly)
		{
			var part = model.TemplatePart;
			if (part != null)
			{
				Name = part.Name;
				Description = part.Description;
			}
		}
	}
}
