using System;
using System.Text;
using Pleasant.Licensing.Data;
using Pleasant.Licensing.Exceptions;
using Xunit;

namespace Pleasant.Activation.Tests
{
    public class XmlPackagerTests
    {
        [Fact]
        public void A_signed_response_unpacks_as_packed_and_a_tampered_one_is_refused()
        {
            var product = new TestProduct();
            // A fixed expiry lets the unpacked value be compared exactly.
            var expiry = new DateTimeOffset(2030, 1, 2, 3, 4, 5, TimeSpan.FromHours(2));
            var response = new ActivationResponse(Guid.NewGuid(), 42, DateTimeOffset.Now, expiry, new DataBlock { { "Edition", "Test" } });

            var packed = product.Packager.PackSigned(response, product, TestProduct.PrivateKeyXml);
            var unpacked = product.Packager.UnpackSigned<ActivationResponse>(packed, product, product.PublicKeyXml);

            Assert.Equal(response.RequestId, unpacked.RequestId);
            Assert.Equal(42, unpacked.ActivationId);
            Assert.Equal(expiry, unpacked.ExpiryDate);
            Assert.Equal("Test", unpacked.Data["Edition"]);

            // "Test" occurs in the signed data. Changing it leaves well-formed XML whose signature
            // no longer matches.
            packed.Payload = Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(packed.Payload).Replace("Test", "Full"));
            Assert.Throws<LicensingPackagerException>(() => product.Packager.UnpackSigned<ActivationResponse>(packed, product, product.PublicKeyXml));
        }
    }
}
