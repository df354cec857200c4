/*
 * Declares a WCF service contract that verifies product key hashes and adds product keys.
 */
using System.ServiceModel;

namespace Pleasant.Registration.Service.Contract
{
	[ServiceContract]
	public interface IRegistrationService
	{	
		[OperationContract]
		VerificationResult VerifyProductKey(string keyHash);

		[OperationContract]
		void AddProductKey(ProductKey key);
	}
}
