/*
 * Starts and stops the proxy engine and creates its certificate when none exists.
 */
namespace BelriZo.Proxy
{
	public interface IFiddlerService
	{
		void Start();
		void Stop();
		void CreateCertificateIfDoesntExist();
	}
}
