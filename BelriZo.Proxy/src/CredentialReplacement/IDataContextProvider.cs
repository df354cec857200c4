/*
 * Supplies a business data context for a given username and IP.
 */
using BelriZo.Business;

namespace BelriZo.Proxy.CredentialReplacement
{
	public interface IDataContextProvider
	{
		BelriZoDataContext GetDataContext(string username, string ip);
	}
}
