/*
 * Concrete template view model adding nothing beyond the part-factory constructor.
 */
namespace Pleasant.Templating.Mvc.Models
{
	public class VMTemplateDefault : VMTemplateBase
	{
		public VMTemplateDefault(TemplatePartViewModelFactory partViewModelFactory)
			: base(partViewModelFactory)
		{ }
	}
}
