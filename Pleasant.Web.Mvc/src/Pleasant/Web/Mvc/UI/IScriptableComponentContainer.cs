/*
 * Receives scriptable components, one Register call per component.
 */
namespace Pleasant.Web.Mvc.UI
{
	public interface IScriptableComponentContainer
	{
		void Register(IScriptableComponent component);
	}
}
