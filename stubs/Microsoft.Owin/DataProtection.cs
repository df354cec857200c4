// Stand-in for Microsoft.Owin.Security (not served here): data protection, and tickets protected into text.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Owin.Security.DataProtection;
using Owin;

namespace Microsoft.Owin.Security.DataProtection
{
    public interface IDataProtector
    {
        byte[] Protect(byte[] userData);

        byte[] Unprotect(byte[] protectedData);
    }

    public interface IDataProtectionProvider
    {
        /// <summary>A protector whose data only a protector of the same purposes can read.</summary>
        IDataProtector Create(params string[] purposes);
    }

    /// <summary>Protects with DPAPI for the current user, the application name and purposes as entropy.</summary>
    public class DpapiDataProtectionProvider : IDataProtectionProvider
    {
        private readonly string _appName;

        public DpapiDataProtectionProvider(string appName)
        {
            _appName = appName;
        }

        public IDataProtector Create(params string[] purposes)
        {
            return new DpapiDataProtector(Encoding.UTF8.GetBytes(_appName + "." + string.Join(".", purposes)));
        }

        private class DpapiDataProtector : IDataProtector
        {
            private readonly byte[] _entropy;

            public DpapiDataProtector(byte[] entropy)
            {
                _entropy = entropy;
            }

            public byte[] Protect(byte[] userData)
            {
                return ProtectedData.Protect(userData, _entropy, DataProtectionScope.CurrentUser);
            }

            public byte[] Unprotect(byte[] protectedData)
            {
                return ProtectedData.Unprotect(protectedData, _entropy, DataProtectionScope.CurrentUser);
            }
        }
    }
}

namespace Owin
{
    public static class DataProtectionExtensions
    {
        private const string ProviderKey = "security.DataProtectionProvider";

        /// <summary>The provider the host set for the application, or null.</summary>
        public static IDataProtectionProvider GetDataProtectionProvider(this IAppBuilder app)
        {
            object provider;
            return app.Properties.TryGetValue(ProviderKey, out provider) ? provider as IDataProtectionProvider : null;
        }

        public static void SetDataProtectionProvider(this IAppBuilder app, IDataProtectionProvider provider)
        {
            app.Properties[ProviderKey] = provider;
        }

        public static IDataProtector CreateDataProtector(this IAppBuilder app, params string[] purposes)
        {
            // With no provider set, this stub always uses the application name "Owin". Katana
            // takes the name from the "host.AppName" property and throws when it is missing.
            return (app.GetDataProtectionProvider() ?? new DpapiDataProtectionProvider("Owin")).Create(purposes);
        }
    }
}

namespace Microsoft.Owin.Security.DataHandler
{
    /// <summary>An authentication ticket serialized, compressed, protected and written as URL-safe base64.</summary>
    public class TicketDataFormat
    {
        private const int FormatVersion = 1;
        private readonly IDataProtector _protector;

        public TicketDataFormat(IDataProtector protector)
        {
            _protector = protector;
        }

        public string Protect(AuthenticationTicket ticket)
        {
            var buffer = new MemoryStream();
            using (var writer = new BinaryWriter(new DeflateStream(buffer, CompressionLevel.Optimal), Encoding.UTF8))
            {
                var identity = ticket.Identity;
                writer.Write(FormatVersion);
                writer.Write(identity.AuthenticationType ?? "");
                writer.Write(identity.NameClaimType);
                writer.Write(identity.RoleClaimType);
                writer.Write(identity.Claims.Count());
                foreach (var claim in identity.Claims)
                {
                    writer.Write(claim.Type);
                    writer.Write(claim.Value);
                    writer.Write(claim.ValueType);
                    writer.Write(claim.Issuer);
                }
                writer.Write(ticket.Properties.Dictionary.Count);
                foreach (var pair in ticket.Properties.Dictionary)
                {
                    writer.Write(pair.Key);
                    writer.Write(pair.Value);
                }
            }
            return Convert.ToBase64String(_protector.Protect(buffer.ToArray())).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        /// <summary>The ticket, or null when the text is not one this protector made.</summary>
        public AuthenticationTicket Unprotect(string protectedText)
        {
            try
            {
                var text = protectedText.Replace('-', '+').Replace('_', '/');
                var data = _protector.Unprotect(Convert.FromBase64String(text.PadRight(text.Length + (4 - text.Length % 4) % 4, '=')));
                using (var reader = new BinaryReader(new DeflateStream(new MemoryStream(data), CompressionMode.Decompress), Encoding.UTF8))
                {
                    if (reader.ReadInt32() != FormatVersion)
                        return null;
                    var authenticationType = reader.ReadString();
                    var identity = new ClaimsIdentity(authenticationType.Length == 0 ? null : authenticationType, reader.ReadString(), reader.ReadString());
                    for (var count = reader.ReadInt32(); count > 0; count--)
                        identity.AddClaim(new Claim(reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString()));
                    var properties = new AuthenticationProperties();
                    for (var count = reader.ReadInt32(); count > 0; count--)
                        properties.Dictionary[reader.ReadString()] = reader.ReadString();
                    return new AuthenticationTicket(identity, properties);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
