/*
 * Records a credential replacement by resolving a data context from the username and IP, then
 * passing it, the credential id and the URL to the business layer's SSO HTTP replacement log.
 */
using System;
using BelriZo.Business;

namespace BelriZo.Proxy.CredentialReplacement
{
	public class ReplacementLogger : IReplacementLogger
	{
		private readonly IBelriZoBusinessLayer _belriZoBusinessLayer;
		private readonly IDataContextProvider _dataContextProvider;

		public ReplacementLogger(IBelriZoBusinessLayer belriZoBusinessLayer, IDataContextProvider dataContextProvider)
		{
			_belriZoBusinessLayer = belriZoBusinessLayer;
			_dataContextProvider = dataContextProvider;
		}

		/// <summary>
		/// A context is looked up again on every call; the class keeps no per-user state between
		/// calls.
		/// </summary>
		public void LogReplacement(string username, string ip, Guid credentialId, string url)
		{
			BelriZoDataContext userDataContext = _dataContextProvider.GetDataContext(username, ip);
			_belriZoBusinessLayer.LogSsoHttpReplacement(userDataContext, credentialId, url);
		}
	}
}
