// Stand-in for the Windows SDK's makecert.exe, which can't be had here (Mono's own makecert knows no -ss/-sr/-len).
// Only the options 047's CertificateHandler passes: -r (self-signed), -pe (private key kept, exportable), -n subject,
// -len key bits, -ss store name, -sr store location (CurrentUser or LocalMachine), -sky exchange (the key's use; an RSA
// key of the crypto provider is an exchange key). The certificate goes into Mono's store with its private key.
using System;
using System.Security.Cryptography;
using Mono.Security.X509;

namespace MakeCert
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string subject = null, storeName = "My", location = "CurrentUser";
            var bits = 2048;
            for (var i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "-n": subject = args[++i]; break;
                    case "-len": bits = int.Parse(args[++i]); break;
                    case "-ss": storeName = args[++i]; break;
                    case "-sr": location = args[++i]; break;
                    case "-sky": i++; break;
                    case "-r": case "-pe": break;
                    default: Console.Error.WriteLine("makecert: unknown option " + args[i]); return 1;
                }
            }

            var key = new RSACryptoServiceProvider(bits);
            var builder = new X509CertificateBuilder(3)
            {
                SerialNumber = Guid.NewGuid().ToByteArray(), IssuerName = subject, SubjectName = subject, SubjectPublicKey = key,
                NotBefore = DateTime.UtcNow.AddDays(-1), NotAfter = DateTime.UtcNow.AddYears(10), Hash = "SHA256"
            };
            var certificate = new X509Certificate(builder.Sign(key)) { RSA = key };
            var stores = string.Equals(location, "LocalMachine", StringComparison.OrdinalIgnoreCase) ? X509StoreManager.LocalMachine : X509StoreManager.CurrentUser;
            stores.Open(storeName, true).Import(certificate);
            Console.WriteLine("Succeeded");
            return 0;
        }
    }
}
