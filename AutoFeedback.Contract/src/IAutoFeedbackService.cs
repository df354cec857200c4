/*
 * Defines a WCF service contract for obtaining a session key and sending Feedback records with a
 * key and signature.
 */
using System.ServiceModel;
using AutoFeedback.Contract.Data;

namespace AutoFeedback.Contract
{
    [ServiceContract]
    public interface IAutoFeedbackService
    {
        [OperationContract]
        byte[] GetSessionKey();

        [OperationContract]
        void SendFeedback(byte[] sessionKey, byte[] signature, Feedback feedback);
    }
}
