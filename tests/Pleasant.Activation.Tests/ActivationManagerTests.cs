using System;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using LicensingServer;
using Pleasant.Activation.WebClient;
using Pleasant.Licensing.Data;
using Xunit;

namespace Pleasant.Activation.Tests
{
    /// <summary>
    /// Each test builds its own ActivationProgram, so every run starts with an empty
    /// isolated-storage area.
    /// </summary>
    public class ActivationManagerTests
    {
        [Fact]
        public void Online_activation_is_refused_by_the_server_and_the_product_stays_unlicensed()
        {
            // The Activation/WebClient baseUrl setting names the loopback address of the stand-in.
            using (var server = new ActivationServer(new WebClientAppConfigFactory().Build().BaseUrl))
            using (var program = new ActivationProgram())
            {
                // The server has to be listening before Activate, which goes online to it.
                server.Start();
                var manager = program.Manager;

                var result = manager.Activate("ABCDE-FGHJK-MNPQR-TUVWX");

                // A refused activation has to leave no trace: no stored license key, and the
                // status stays Unlicensed.
                Assert.False(result.Success);
                Assert.StartsWith("Licensing Server error: Activation refused", result.ErrorMessage);
                Assert.Equal(ActivationStatus.Unlicensed, manager.Status);
                Assert.Null(program.Store.GetLicenseKey());
            }
        }

        [Fact]
        public void A_manual_activation_request_is_generated_and_a_tampered_response_is_refused()
        {
            using (var program = new ActivationProgram())
            {
                var manager = program.Manager;
                var product = new TestProduct();

                var generated = manager.GenerateActivationRequest("ABCDE-FGHJK-MNPQR-TUVWX");
                Assert.True(generated.Success);
                // Playing the server: Mono's CryptoConfig has no name for XML-Enc's AES-256, which decrypting needs.
                CryptoConfig.AddAlgorithm(typeof(RijndaelManaged), EncryptedXml.XmlEncAES256Url);
                // Only the private half opens the request, so reading the license key back here
                // shows it was encrypted with the product's public key.
                var request = product.Packager.UnpackEncrypted<ActivationRequest>(generated.Response, product, TestProduct.PrivateKeyXml);
                Assert.Equal("ABCDE-FGHJK-MNPQR-TUVWX", request.LicenseKey);

                // The answer to this very request, altered after it was signed.
                var response = product.Packager.PackSigned(
                    new ActivationResponse(request.RequestId, 7, DateTimeOffset.Now, DateTimeOffset.Now.AddDays(30), new DataBlock()),
                    product, TestProduct.PrivateKeyXml);
                // The signed payload is edited afterwards. Swapping 7 for 8 keeps the XML well
                // formed, so only the signature check can reject it.
                response.Payload = Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(response.Payload).Replace("<ActivationId>7<", "<ActivationId>8<"));

                var result = manager.Activate(response);

                Assert.False(result.Success);
                Assert.StartsWith("Error unpacking Activation Response", result.ErrorMessage);
                Assert.Equal(ActivationStatus.Unlicensed, manager.Status);
                // Nothing is stored from a response that fails to unpack.
                Assert.Null(program.Store.GetActivationLease());
            }
        }

        [Theory]
        [InlineData("other_product", "1.0.0")]
        [InlineData("test_product", "2.0.0")]
        public void A_stored_lease_of_another_product_or_plugin_version_is_refused(string productKey, string pluginVersion)
        {
            using (var program = new ActivationProgram())
            {
                // Every TestProduct shares one key pair, so this lease's signature holds. Only the
                // product key or the plugin version differs from the program's product.
                var other = new TestProduct(productKey, new Version(pluginVersion));
                program.Store.SaveActivationLease(other.Packager.PackSigned(
                    new ActivationResponse(Guid.NewGuid(), 7, DateTimeOffset.Now, DateTimeOffset.Now.AddDays(30), new DataBlock()),
                    other, TestProduct.PrivateKeyXml));

                // A stored but mismatched lease reads as Invalid. With nothing stored, the first
                // test shows Unlicensed.
                Assert.Equal(ActivationStatus.Invalid, program.Manager.Status);
            }
        }
    }
}
