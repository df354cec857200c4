using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Xunit;

namespace Pleasant.ServiceConfiguration.Tests
{
    public class ConfigurationTests
    {
        /// <summary>
        /// A fresh store per test, since xUnit makes a new instance for each test.
        /// </summary>
        private readonly MemoryStore _store = new MemoryStore();

        [Fact]
        public void The_connection_string_is_kept_encrypted_and_read_back_with_its_provider()
        {
            // The bytes are the entropy; a store written with them cannot be read with other
            // bytes, as the last assertion shows.
            var configuration = new DatabaseConfiguration(_store, new byte[] { 1, 2, 3 });
            // With nothing stored, null comes back.
            Assert.Null(configuration.GetConnectionInfo());

            configuration.SetConnectionInfo(new DbConnectionInfo("PostgreSQL", "Host=localhost;Password=secret"));

            // The provider is stored in plain text, the connection string not.
            Assert.Equal("PostgreSQL", _store.Values[DbConfigurationStore.DatabaseProviderValueName]);
            Assert.DoesNotContain("secret", _store.Values[DbConfigurationStore.ConnectionStringValueName]);
            var info = configuration.GetConnectionInfo();
            Assert.Equal("PostgreSQL", info.DatabaseType);
            Assert.Equal("Host=localhost;Password=secret", info.ConnectionString);
            // Another entropy cannot read it.
            Assert.ThrowsAny<CryptographicException>(() => new DatabaseConfiguration(_store, new byte[] { 9 }).GetConnectionInfo());
        }

        [Fact]
        public void An_unsupported_provider_or_a_missing_connection_string_is_refused_and_nothing_stored()
        {
            var store = new DbConfigurationStore(_store, DataProtectionScope.LocalMachine, new byte[] { 1 });

            // Provider names are matched by case: "sqlite" is refused, while "SQLite" gets as far
            // as the null connection string.
            Assert.Throws<ArgumentException>(() => store.StoreConnectionInfo(new DbConnectionInfo("sqlite", "")));
            Assert.Throws<ArgumentNullException>(() => store.StoreConnectionInfo(new DbConnectionInfo("SQLite", null)));
            // Neither refused call writes a value.
            Assert.Empty(_store.Values);
        }

        [Fact]
        public void Only_a_port_from_2_to_65535_is_stored_and_a_refused_one_keeps_the_last()
        {
            var port = new PortConfiguration(_store);
            port.SetPort("8443");

            // One below the range, one above, text and empty.
            foreach (var refused in new[] { "1", "65536", "http", "" })
                Assert.Throws<ArgumentException>(() => port.SetPort(refused));
            Assert.Equal("8443", port.GetPort());
            // 65535 is the top of the range and is accepted.
            port.SetPort("65535");
            Assert.Equal("65535", port.GetPort());
        }

        [Fact]
        public void The_certificate_is_read_back_from_its_own_store_and_cleared_to_the_defaults()
        {
            var certificates = new CertificateConfiguration(_store);
            // A location and a store name other than the defaults, so the read-back proves they
            // were kept.
            certificates.SetCertificateInfo(StoreLocation.CurrentUser, StoreName.Root, "0123456789ABCDEF0123456789ABCDEF01234567", "server.example");

            var info = certificates.GetCertificateInfo();
            Assert.Equal("server.example", info.CertificateName);
            Assert.Equal(StoreLocation.CurrentUser, info.StoreLocation);
            Assert.Equal(StoreName.Root, info.StoreName);

            // Clearing removes every value; reading then gives LocalMachine, My and no name.
            certificates.ClearCertificateInfo();
            Assert.Empty(_store.Values);
            info = certificates.GetCertificateInfo();
            Assert.Null(info.CertificateName);
            Assert.Equal(StoreLocation.LocalMachine, info.StoreLocation);
            Assert.Equal(StoreName.My, info.StoreName);
        }
    }
}
