/*
 * Hook that handles a proxied session at the before-response stage.
 */
using Fiddler;

namespace BelriZo.Proxy
{
	public interface IBeforeResponseHandler
	{
		void Handle(Session session);
	}
}
