using System;
using Pleasant.Security;
using Xunit;

namespace Pleasant.Registration.Tests
{
    /// <summary>
    /// Keys refused by Registration. The test product's key pair is made here; no key made here
    /// passes its check.
    /// </summary>
    public class RegistrationTests : IDisposable
    {
        private readonly IsolatedStorageArea _Area = new IsolatedStorageArea();
        private readonly string _PrivateKeyXml;
        private readonly Registration _Registration;

        public RegistrationTests()
        {
            string publicKeyXml;
            // Keys signed with this private key verify against the publicKeyXml given to
            // _Registration.
            AsymmetricEncryption.GenerateKeys(out _PrivateKeyXml, out publicKeyXml);
            _Registration = new Registration(_Area.Name, "KeyFile.txt", publicKeyXml);
        }

        public void Dispose() => _Area.Dispose();

        [Fact]
        public void A_malformed_key_or_one_signed_with_another_key_is_refused()
        {
            string foreignPrivateKeyXml, foreignPublicKeyXml;
            // A second pair gives a well-formed key whose signature fails against this
            // registration's public key.
            AsymmetricEncryption.GenerateKeys(out foreignPrivateKeyXml, out foreignPublicKeyXml);
            var nextYear = DateTimeOffset.Now.AddYears(1);
            // Both dates lie ahead, so only the signature is at fault.
            var foreignKey = Registration.CreateRegistrationKey("Someone", nextYear, nextYear, foreignPrivateKeyXml);

            Assert.Equal(RegistrationResult.InvalidKey, _Registration.Register("ABCDE-FGHJK-MNPQR-TUVWX"));
            Assert.Equal(RegistrationResult.InvalidKey, _Registration.Register(foreignKey));
            Assert.False(_Registration.IsRegistered());
        }

        [Fact]
        public void An_expired_key_is_refused_and_not_stored()
        {
            // Two days in the past.
            var yesterday = DateTimeOffset.Now.AddDays(-2);
            var nextYear = DateTimeOffset.Now.AddYears(1);

            // Second argument is the key's expiry, third the registration's; each result names
            // whichever date is past.
            Assert.Equal(RegistrationResult.RegistrationExpired,
                _Registration.Register(Registration.CreateRegistrationKey("Someone", nextYear, yesterday, _PrivateKeyXml)));
            Assert.Equal(RegistrationResult.RegistrationKeyExpired,
                _Registration.Register(Registration.CreateRegistrationKey("Someone", yesterday, nextYear, _PrivateKeyXml)));
            // Neither refused key is stored.
            Assert.False(_Registration.IsRegistered());
        }
    }
}
