/*
 * Exposes an increment step and reads the current delay in seconds.
 */
namespace BelriZo.Proxy.DelayMode
{
	public interface IDelayTimer
	{
		void Increment();
		int GetDelaySeconds();
	}
}
