/*
 * Records that a credential was substituted into an HTTP request: a data context is built for the
 * requesting user and IP address, then handed to the business layer with the credential id and
 * URL.
 */
using System;
using BelriZo.Business;

namespace BelriZo.Proxy.CredentialReplacement
{
	public class HttpReplacementLogger : IReplacementLogger
	{
		private readonly IBelriZoBusinessLayer _belriZoBusinessLayer;
		private readonly IDataContextProvider _dataContextProvider;

		public HttpReplacementLogger(IBelriZoBusinessLayer belriZoBusinessLayer, IDataContextProvider dataContextProvider)
		{
			_belriZoBusinessLayer = belriZoBusinessLayer;
			_dataContextProvider = dataContextProvider;
		}

		public void LogReplacement(string username, string ip, Guid credentialId, string url)
		{
			BelriZoDataContext dataContext = _dataContextProvider.GetDataContext(username, ip);
			_belriZoBusinessLayer.LogSsoHttpReplacement(dataContext, credentialId, url);
		}
	}
}
