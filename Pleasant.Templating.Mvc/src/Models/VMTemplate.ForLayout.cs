/*
 * Binds a template view model to a single layout type by sealing ForType to return TLayout.
 */
namespace Pleasant.Templating.Mvc.Models
{
	public abstract class VMTemplate<TLayout> : VMTemplate
		where TLayout : class, ITemplateLayout
	{
		protected VMTemplate(TemplatePartViewModelFactory partViewModelFactory)
			: base(partViewModelFactory)
		{ }

		public sealed override System.Type ForType
		{
			get { return typeof(TLayout); }
		}

	}
}
