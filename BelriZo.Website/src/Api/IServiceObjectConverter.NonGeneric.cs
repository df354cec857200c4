/*
 * Declares the conversions between business objects and client service models that the API
 * controllers use. Credentials and credential groups convert both ways, while server info and the
 * two search result types convert only to service models.
 */
using BelriZo.Business;
using BelriZo.Client.ServiceModels;

namespace BelriZo.Website.Api
{
    public interface IServiceObjectConverter
    {
        Credential ConvertCredentialToBusinessObject(SCredential sCredential);
        SCredential ConvertCredentialToServiceObject(Credential blObj);
        SCredentialGroup ConvertCredentialGroupToServiceObject(CredentialGroup blObj);
        CredentialGroup ConvertCredentialGroupToBusinessObject(SCredentialGroup sCredentialGroup);
        SAboutServer ConvertAboutServerToServiceObject(AboutServer blObj);

        SCredentialSearchResult ConvertCredentialSearchResultToServiceObject(CredentialSearchResult result);
        SCredentialGroupSearchResult ConvertCredentialGroupSearchResultToServiceObject(CredentialGroupSearchResult result);
    }
}
