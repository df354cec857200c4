/*
 * Abstract template view model whose subclasses state, through ForType, which type they are for.
 */
namespace Pleasant.Templating.Mvc.Models
{
	public abstract class VMTemplate : VMTemplateBase
	{
		public abstract System.Type ForType { get; }

		private VMTemplate()
		{ }

		protected VMTemplate(TemplatePartViewModelFactory partViewModelFactory):base(partViewModelFactory)
		{
			
		}
		
	}
}
