/*
 * Hook that handles a proxied session at the before-request stage.
 */
using Fiddler;

namespace BelriZo.Proxy
{
	public interface IBeforeRequestHandler
	{
		void Handle(Session session);
	}
}
