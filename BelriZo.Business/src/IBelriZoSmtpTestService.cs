/*
 * Sends one test email to the given destination address.
 */
namespace BelriZo.Business
{
    public interface IBelriZoSmtpTestService
    {
        void SendTestEmail(string destinationAddress);
    }
}
