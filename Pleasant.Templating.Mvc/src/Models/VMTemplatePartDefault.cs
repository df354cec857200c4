/*
 * Concrete template part view model adding nothing to its base.
 */
namespace Pleasant.Templating.Mvc.Models
{
	public class VMTemplatePartDefault : VMTemplatePartBase
	{}
}
