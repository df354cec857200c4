/*
 * Holds RSA private key parameters and, on each sign or decrypt call, imports them into a new
 * RSACryptoServiceProvider that is disposed when the call ends; static factories build the
 * parameters from XML, PEM or DER.
 */
using System;
using System.Security.Cryptography;
using Pleasant.Core;

namespace Pleasant.Security
{
  public class RsaPrivateKey
  {
    private readonly RSAParameters _parameters;

    public RsaPrivateKey(RSAParameters rsaParameters)
    {
      this._parameters = rsaParameters;
    }

    protected RSACryptoServiceProvider CreateRsa()
    {
      var rsa = new RSACryptoServiceProvider();
      // If the import throws, the provider is disposed before rethrowing, because the caller never
      // receives it.
      try
      {
        rsa.ImportParameters(_parameters);
      }
      catch
      {
        rsa.Dispose();
        throw;
      }
      return rsa;
    }

    public byte[] Sign(byte[] data, HashAlgorithm hashAlgorithm)
    {
      if (data == null)
        throw new ArgumentNullException("data");
      if (hashAlgorithm == null)
        throw new ArgumentNullException("hashAlgorithm");

      using (var rsa = CreateRsa())
      {
        return rsa.SignData(data, hashAlgorithm);
      }
    }

    public byte[] Sign(byte[] data)
    {
      // Signs with SHA-512 by default; the hash object is disposed after signing.
      using (var hash = Hashing.CreateSHA512())
      {
        return Sign(data, hash);
      }
    }

    public byte[] DecryptToBytes(byte[] data)
    {
      if (data == null)
        throw new ArgumentNullException("data");

      using (var rsa = CreateRsa())
      {
        // true selects OAEP padding, so the data must have been encrypted with OAEP.
        return rsa.Decrypt(data, true);
      }
    }

    public static RsaPrivateKey FromXml(string xmlPrivateKey)
    {
      using (var rsa = new RSACryptoServiceProvider())
      {
        rsa.FromXmlString(xmlPrivateKey);
        // Rejects keys holding only public parts, since ExportParameters(true) needs the private
        // parameters.
        if (rsa.PublicOnly)
          throw new InvalidOperationException("XML key does not contain private key information");
        return new RsaPrivateKey(rsa.ExportParameters(true));
      }
    }

    public static RsaPrivateKey FromPem(string pemPrivateKey)
    {
      return new RsaPrivateKey(PemHelper.ReadPemPrivateKey(pemPrivateKey));
    }

    public static RsaPrivateKey FromDer(byte[] derPrivateKey)
    {
      return new RsaPrivateKey(PemHelper.ReadDerPrivateKey(derPrivateKey));
    }
  }
}
