/*
 * Records one replacement: username, IP, credential id and URL.
 */
using System;

namespace BelriZo.Proxy.CredentialReplacement
{
	public interface IReplacementLogger
	{
		void LogReplacement(string username, string ip, Guid credentialId, string url);
	}
}
