using System.ComponentModel;
using Pleasant.Web.Mvc.ViewModel;

namespace Pleasant.Templating.Mvc.Models
{
	/// <summary>
	/// A row of the templates grid.
	/// </summary>
	[ReadOnly(true)]
	public class VMTemplate_GridEntry : VMBase<VMTemplate_GridEntry, ITemplate>
	{
		private ModelMap IdMap;
		private ModelMap NameMap;
		private ModelMap ActiveMap;

		public VMTemplate_GridEntry()
			: base(false)
		{
			IdMap = ModelMap(m => m.Id);
			NameMap = ModelMap(m => m.Name);
			ActiveMap = ModelMap(m => m.Active);
		}

		public string Name { get; set; }

		public bool Active { get; set; }

		public string LayoutName { get; set; }

		public string DataName { get; set; }

		/// <summary>
		/// A template without a layout or data gets null names instead of throwing, so such rows
		/// still load.
		/// </summary>
		protected override void DoSpecialLoadFromModel(ITemplate model, bool displayFieldsOnly)
		{
			LayoutName = model.TemplateLayout == null ? null : model.TemplateLayout.Name;
			DataName = model.TemplateData == null ? null : model.TemplateData.Name;
		}
	}
}
