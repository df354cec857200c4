/*
 * Declares conversions between business-layer credentials and credential groups and the API's
 * service models, in both directions. It also declares one-way conversions to service form for
 * server information and search results. The type parameters let an implementation return any
 * subclass of the credential and group service models.
 */
using BelriZo.Business;
using Credential = BelriZo.Business.Credential;
using CredentialGroup = BelriZo.Business.CredentialGroup;
using BelriZo.Business.Data;
using BelriZo.Client;
using BelriZo.Client.ServiceModels;

namespace BelriZo.Website.Api
{
	public interface IServiceObjectConverter<TCredential, TGroup>
		where TCredential : CredentialServiceModel
		where TGroup : CredentialGroupServiceModel
	{
		Credential ConvertCredentialToBusinessObject(TCredential sCredential);
		TCredential ConvertCredentialToServiceObject(Credential blObj);
		TGroup ConvertCredentialGroupToServiceObject(CredentialGroup blObj);
		CredentialGroup ConvertCredentialGroupToBusinessObject(TGroup sCredentialGroup);
		SAboutServer ConvertAboutServerToServiceObject(AboutServer blObj);
		SCredentialSearchResult ConvertCredentialSearchResultToServiceObject(CredentialSearchResult result);
		SCredentialGroupSearchResult ConvertCredentialGroupSearchResultToServiceObject(CredentialGroupSearchResult result);
		/// <summary>
		/// These two overloads both take a CredentialObjectForApi and produce either a credential
		/// or a group service model.
		/// </summary>
		TCredential ConvertCredentialToServiceObject(CredentialObjectForApi blObj);
		TGroup ConvertCredentialGroupToServiceObject(CredentialObjectForApi blObj);
	}
}
