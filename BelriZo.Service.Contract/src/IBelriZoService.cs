using System;
using System.ServiceModel;
using BelriZo.Client;
using BelriZo.Client.ServiceModels;
using BelriZo.Service.Contract.Model;

namespace BelriZo.Service.Contract
{
    /// <summary>
    /// The password server's WCF service: the caller's secrets (credentials) and their groups, as the signed-in user.
    /// </summary>
    [ServiceContract]
    public interface IBelriZoService
    {
        /// <summary>
        /// An empty GroupId raises InvalidArgumentFault. The trial limit or no access on the group
        /// raises AccessDeniedFault. Returns the id of the new or revived credential.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(InvalidArgumentFault))]
        [FaultContract(typeof(AccessDeniedFault))]
        Guid AddCredential(SCredential sCredential);

        /// <summary>
        /// The credential is only marked deleted, so AddCredential with the same id can revive it.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(AccessDeniedFault))]
        void DeleteCredential(Guid credentialId);

        [OperationContract]
        [FaultContract(typeof(AccessDeniedFault))]
        void UpdateCredential(SCredential sCredential);

        /// <summary>
        /// An empty ParentId raises InvalidArgumentFault, so the root group cannot be made through
        /// this call.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(InvalidArgumentFault))]
        [FaultContract(typeof(AccessDeniedFault))]
        Guid AddCredentialGroup(SCredentialGroup sCredentialGroup);

        [OperationContract]
        [FaultContract(typeof(InvalidArgumentFault))]
        [FaultContract(typeof(AccessDeniedFault))]
        void DeleteCredentialGroup(Guid credentialGroupId);

        /// <summary>
        /// Changing whether the group is root raises InvalidArgumentFault. Missing access on the
        /// group, its parent or a new parent raises AccessDeniedFault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(InvalidArgumentFault))]
        [FaultContract(typeof(AccessDeniedFault))]
        void UpdateCredentialGroup(SCredentialGroup sCredentialGroup);

        /// <summary>
        /// The root group with its child groups and credentials, without passwords.
        /// </summary>
        [OperationContract]
        SCredentialGroup GetDatabaseHierarchy();

        [OperationContract]
        [FaultContract(typeof(AccessDeniedFault))]
        string GetPassword(Guid credentialId);

        /// <summary>
        /// A wrong old password raises an untyped FaultException, which is not declared here.
        /// </summary>
        [OperationContract]
        bool ChangeLoginPasssword(ChangePasswordArguments args);
    }
}
