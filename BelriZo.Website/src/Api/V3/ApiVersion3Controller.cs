/*
 * Serves the shared credential API under the version 3 controller name, fixing its service models
 * to the V3 credential and group types and supplying the V3 converter the inherited endpoints use.
 */
using System.Web.Http;
using BelriZo.Business;
using BelriZo.Client;
using BelriZo.Client.ServiceModels;
using BelriZo.Client.ServiceModels.V3;
using BelriZo.Website.Api;
using BeltaTor;

namespace BelriZo.Website.Api.V3
{
    public class ApiVersion3Controller : BelriZoApiControllerBase<SCredentialV3, SCredentialGroupV3>
    {
	    protected sealed override IServiceObjectConverter<SCredentialV3, SCredentialGroupV3> ServiceObjectConverter { get; set; }

	    public ApiVersion3Controller(IBelriZoBusinessLayer bl, IPasswordStrengthMeasurer passwordStrengthMeasurer, IUserManager userManager)
			: base(bl, passwordStrengthMeasurer, userManager)
        {
	        // Set here because base endpoints read this property.
	        ServiceObjectConverter = new ServiceObjectConverterV3();
        }
    }
}
