using BelriZo.Business;
using BelriZo.Client.ServiceModels;
using BeltaTor;

namespace BelriZo.Website.Api
{
    /// <summary>
    /// The REST API in the form of the program's API client (BelriZo.Client): the paths it calls under api/v3/rest
    /// (WebApiConfig), its service models with custom fields as text.
    /// </summary>
    public class RestController : BelriZoApiControllerBase<SCredential, SCredentialGroup>
    {
        protected sealed override IServiceObjectConverter<SCredential, SCredentialGroup> ServiceObjectConverter { get; set; }

        public RestController(IBelriZoBusinessLayer bl, IPasswordStrengthMeasurer passwordStrengthMeasurer, IUserManager userManager)
            : base(bl, passwordStrengthMeasurer, userManager)
        {
            ServiceObjectConverter = new ServiceObjectConverter();
        }
    }
}
