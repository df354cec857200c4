/*
 * Converts activation payloads to XML and wraps them into ActivationTransferObjects, either signed
 * with an RSA private key or encrypted for an RSA public key, and reverses both. Each Pack method
 * builds an XmlDocument through PayloadToXml, applies XML-DSig or XML-Enc, and builds the transfer
 * object from the caller's metadata and the document's UTF-8 bytes. Each Unpack method compares
 * the transfer object's ProductKey and PluginVersion with the caller's metadata, loads the bytes,
 * verifies or decrypts, and then picks a parser by the requested TPayload. The class holds no
 * instance state; only a static logger and the key-name constant are shared.
 */
using System.Globalization;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;
using System.Xml.Linq;
using Pleasant.Conversion;
using Pleasant.Extensions;
using Pleasant.Licensing.Data;
using Pleasant.Licensing.Exceptions;
using Pleasant.Logging;

namespace Pleasant.Licensing.Packagers {
  public sealed class XmlPackager : IActivationPackager {
    #region Constructor

    #endregion

    /// <summary>
    /// PackEncrypted gives the RSA-wrapped AES key this name, and UnpackEncrypted maps the same
    /// name to the private key; if the two strings differ, DecryptDocument cannot find a key for
    /// the EncryptedKey.
    /// </summary>
    private const string KeyName = "EncryptedActivationPayloadCertificate";

    protected static readonly ILog Log = LogManager.GetCurrentClassLogger();

    #region Signed exchange

    public ActivationTransferObject PackSigned(ActivationPayload payload,
        IActivationPluginMetadata pluginMetadata,
        string privateKeyXml) {
      if (payload == null) {
        throw new System.ArgumentNullException("payload");
      }

      if (pluginMetadata == null) {
        throw new System.ArgumentNullException("pluginMetadata");
      }

      if (string.IsNullOrWhiteSpace(privateKeyXml)) {
        throw new System.ArgumentNullException("privateKeyXml");
      }

      XmlDocument xmlData = PayloadToXml(payload);

      // Create a SignedXml object using the payload as the SignedData property.
      SignedXml signedXml = new SignedXml(xmlData);

      // Reference "" covers the whole document, and the enveloped-signature transform leaves the
      // Signature element out of the digest. That is why the signature can be appended to the very
      // root it signs without breaking verification.
      using (RSACryptoServiceProvider rsaKey = new RSACryptoServiceProvider()) {
        // Load the key from existing XML string.
        rsaKey.FromXmlString(privateKeyXml);
        signedXml.SigningKey = rsaKey;

        // Create a reference to be signed.  The "" means to sign the whole data
        Reference reference = new Reference("");

        // Add an enveloped transformation to the reference.
        reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());

        // Add the reference to the SignedXml object.
        signedXml.AddReference(reference);

        // Compute the signature.
        signedXml.ComputeSignature();

        // Append the element to the XML document.
        xmlData.DocumentElement.AppendChild(xmlData.ImportNode(signedXml.GetXml(), true));
      }

      return new ActivationTransferObject(pluginMetadata, xmlData.ToByteArray());
    }

    public TPayload UnpackSigned<TPayload>(ActivationTransferObject transferObject,
        IActivationPluginMetadata pluginMetadata,
        string publicKeyXml) where TPayload : ActivationPayload {
      if (transferObject == null) {
        throw new System.ArgumentNullException("transferObject");
      }

      if (pluginMetadata == null) {
        throw new System.ArgumentNullException("pluginMetadata");
      }

      if (string.IsNullOrWhiteSpace(publicKeyXml)) {
        throw new System.ArgumentNullException("publicKeyXml");
      }

      // Here mismatches are only logged, unlike in UnpackEncrypted, which rejects them; a package
      // from another product or plugin version still unpacks if its signature holds.
      if (transferObject.ProductKey != pluginMetadata.ProductKey) {
        Log.WarnFormat("Product mismatch. Expected {0}, was {1}", transferObject.ProductKey, pluginMetadata.ProductKey);
      }

      if (System.Version.Parse(transferObject.PluginVersion) != pluginMetadata.PluginVersion) {
        Log.WarnFormat("Plugin mismatch. Expected {0}, was {1}", transferObject.PluginVersion, pluginMetadata.PluginVersion);
      }

      // Every failure in this block is rewrapped, including the explicit check below, so a bad
      // signature surfaces as "Unable to unpack signed data: Signature verification failed.".
      try {
        System.Xml.XmlDocument xmlData = new XmlDocument().FromByteArray(transferObject.Payload);

        using (RSACryptoServiceProvider rsaKey = new RSACryptoServiceProvider()) {
          // Load the key from existing XML string.
          rsaKey.FromXmlString(publicKeyXml);

          // Retrieve the value of the "Signature" element in the XML document.
          XmlNodeList nodeList = xmlData.GetElementsByTagName("Signature");

          // Only the first element named Signature is checked; if there is none, nodeList[0] is
          // null, LoadXml throws, and the catch wraps that exception.
          SignedXml signedXml = new SignedXml(xmlData);

          // Load the first <signature> node.
          signedXml.LoadXml((XmlElement)nodeList[0]);

          // Check the signature and return the result.
          if (!signedXml.CheckSignature(rsaKey)) {
            throw new LicensingPackagerException("Signature verification failed.");
          }

          // The Signature element stays in the document, but the parsers read only their named
          // children and the DataBlock, so it does not affect parsing.
          return (TPayload)XmlToPayload(xmlData, typeof(TPayload));
        }
      } catch (System.Exception ex) {
        throw new LicensingPackagerException(string.Format("Unable to unpack signed data: {0}", ex.Message), ex);
      }
    }

    #endregion

    #region Encrypted exchange

    /// <summary>
    /// Returns a new algorithm instance whose Key is generated randomly on first access, so each
    /// PackEncrypted call uses a fresh content key. If constructing RijndaelManaged throws,
    /// AesCryptoServiceProvider is used instead.
    /// </summary>
    private static SymmetricAlgorithm GetAesAlgorithm() {
      try {
        return new RijndaelManaged();
      } catch (System.Exception) {
        return new AesCryptoServiceProvider();
      }
    }

    public ActivationTransferObject PackEncrypted(ActivationPayload payload,
        IActivationPluginMetadata pluginMetadata,
        string publicKeyXml) {
      if (payload == null) {
        throw new System.ArgumentNullException("payload");
      }

      if (pluginMetadata == null) {
        throw new System.ArgumentNullException("pluginMetadata");
      }

      if (string.IsNullOrWhiteSpace(publicKeyXml)) {
        throw new System.ArgumentNullException("publicKeyXml");
      }

      // Hybrid scheme: the new AES key encrypts the document, and that key is in turn encrypted
      // with the RSA public key (PKCS#1 v1.5, since useOAEP is false). Only the holder of the
      // private key can recover the AES key.
      XmlDocument xmlData = PayloadToXml(payload);

      // Create a new Aes key.
      using (SymmetricAlgorithm aesManaged = GetAesAlgorithm()) {
        // Create RSA key from public key
        using (RSACryptoServiceProvider rsaKey = new RSACryptoServiceProvider()) {
          // Load the key from existing XML string.
          rsaKey.FromXmlString(publicKeyXml);

          // Encrypt the document element using the symmetric key.
          EncryptedXml encryptedXml = new EncryptedXml();

          // Create an EncryptedData object.
          EncryptedData encryptedData = new EncryptedData {
            Type = EncryptedXml.XmlEncElementUrl,
            // Specify the encryption method. This encryption method specifies
            // that the data be encrypted by the Advanced Encryption Standard
            // (AES) algorithm operating in CBC mode.
            EncryptionMethod = new EncryptionMethod("http://www.w3.org/2001/04/xmlenc#aes256-cbc")
          };

          // Encrypt the key with the RSA public key
          EncryptedKey encryptedKey = new EncryptedKey {
            CipherData = new CipherData(EncryptedXml.EncryptKey(aesManaged.Key, rsaKey, false)),
            // Specify the encryption method. This encryption method specifies
            // that the data be encrypted by the RSA 1_5 asymmetric algorithm
            EncryptionMethod = new EncryptionMethod(EncryptedXml.XmlEncRSA15Url),

          };

          // Reference the key name for the recipient
          encryptedKey.KeyInfo.AddClause(new KeyInfoName() { Value = KeyName });
          // Nesting the EncryptedKey inside the EncryptedData's KeyInfo keeps the wrapped AES key
          // in the same output element as the ciphertext.
          encryptedData.KeyInfo.AddClause(new KeyInfoEncryptedKey(encryptedKey));

          // Because content is false, the root element itself, tags included, is encrypted;
          // ReplaceElement then makes EncryptedData the new root.
          encryptedData.CipherData.CipherValue = encryptedXml.EncryptData(xmlData.DocumentElement, aesManaged, false);
          EncryptedXml.ReplaceElement(xmlData.DocumentElement, encryptedData, false);
        }
      }

      return new ActivationTransferObject(pluginMetadata, xmlData.ToByteArray());
    }

    public TPayload UnpackEncrypted<TPayload>(ActivationTransferObject transferObject,
        IActivationPluginMetadata pluginMetadata,
        string privateKeyXml) where TPayload : ActivationPayload {
      if (transferObject == null) {
        throw new System.ArgumentNullException("transferObject");
      }

      if (pluginMetadata == null) {  
        throw new System.ArgumentNullException("pluginMetadata");
      }

      if (string.IsNullOrWhiteSpace(privateKeyXml)) {
        throw new System.ArgumentNullException("privateKeyXml");
      }

      // Unlike in UnpackSigned, a product key or plugin version that differs from the caller's
      // metadata aborts before any decryption.
      if (transferObject.ProductKey != pluginMetadata.ProductKey) {
        throw new LicensingPackagerException(string.Format("Unable to unpack encrypted data: Product mismatch. Expected {0}, was {1}", transferObject.ProductKey, pluginMetadata.ProductKey));
      }

      if (System.Version.Parse(transferObject.PluginVersion) != pluginMetadata.PluginVersion) {
        throw new LicensingPackagerException(string.Format("Unable to unpack encrypted data: Plugin mismatch. Expected {0}, was {1}", transferObject.PluginVersion, pluginMetadata.PluginVersion));
      }

      XmlDocument xmlData = new XmlDocument().FromByteArray(transferObject.Payload);

      using (RSACryptoServiceProvider rsaKey = new RSACryptoServiceProvider()) {
        // DecryptDocument finds the EncryptedKey by its KeyName, unwraps the AES key with the
        // mapped RSA key, and puts the decrypted root back in place of EncryptedData. Only
        // CryptographicException is translated into LicensingPackagerException here.
        try {
          // Load the key from existing XML string.
          rsaKey.FromXmlString(privateKeyXml);

          // Decrypt the element using the symmetric key.
          EncryptedXml encryptedXml = new EncryptedXml(xmlData);

          // Set the KeyName property to specify which key to use when decrypting.
          encryptedXml.AddKeyNameMapping(KeyName, rsaKey);

          // Decrypt the element.
          encryptedXml.DecryptDocument();
        } catch (System.Security.Cryptography.CryptographicException cex) {
          throw new LicensingPackagerException("Payload decryption failed", cex);
        }

        return (TPayload)XmlToPayload(xmlData, typeof(TPayload));
      }
    }
    #endregion

    #region Conversion routines

    /// <summary>
    /// Chooses a serializer by the payload's runtime type. Each one produces a root element named
    /// after the type, its fields as child elements and a DataBlock child. Any other
    /// ActivationPayload subtype throws ArgumentOutOfRangeException.
    /// </summary>
    private static XmlDocument PayloadToXml(ActivationPayload payload) {
      if (payload is ActivationRequest) {
        return RequestToXml((ActivationRequest)payload);
      }

      if (payload is ActivationResponse) {
        return ResponseToXml((ActivationResponse)payload);
      }

      if (payload is DeactivationRequest) {
        return DeactivationToXml((DeactivationRequest)payload);
      }

      throw new System.ArgumentOutOfRangeException("payload", "Unknow payload type: " + payload.GetType());
    }

    private static XmlDocument RequestToXml(ActivationRequest payload) {
      return new XDocument(
          new XElement("ActivationRequest",
              new XElement("LicenseKey", new XText(payload.LicenseKey)),
              new XElement("RequestId", new XText(payload.RequestId.ToString())),
              payload.Data.ToXElement()
          )
      )
      .ToXmlDocument();
    }

    /// <summary>
    /// Dates use the round-trip "O" format, which keeps the offset for DateTimeOffset.Parse in
    /// XmlToResponse. A null ExpiryDate is written as an empty element, which the parser turns back
    /// into null.
    /// </summary>
    private static XmlDocument ResponseToXml(ActivationResponse payload) {
      return new XDocument(
          new XElement("ActivationResponse",
              new XElement("RequestId", new XText(payload.RequestId.ToString())),
              new XElement("ActivationId", new XText(payload.ActivationId.ToString())),
              new XElement("IssuedDate", new XText(payload.IssuedDate.ToString("O"))),
              new XElement("ExpiryDate", new XText(payload.ExpiryDate.HasValue ? payload.ExpiryDate.Value.ToString("O") : "")),
              payload.Data.ToXElement()
          )
      )
      .ToXmlDocument();
    }

    private static XmlDocument DeactivationToXml(DeactivationRequest payload) {
      return new XDocument(
          new XElement("DeactivationRequest",
              new XElement("LicenseKey", new XText(payload.LicenseKey)),
              new XElement("ActivationId", new XText(payload.ActivationId.ToString(CultureInfo.InvariantCulture))),
              payload.Data.ToXElement()
          )
      )
      .ToXmlDocument();
    }

    #endregion

    #region Parsers

    /// <summary>
    /// The requested type is compared exactly, so TPayload must be one of the three classes itself;
    /// a derived type falls through to ArgumentOutOfRangeException.
    /// </summary>
    private static ActivationPayload XmlToPayload(XmlDocument xmlData, System.Type payloadType) {
      if (payloadType == typeof(ActivationRequest)) {
        return XmlToRequest(xmlData);
      }

      if (payloadType == typeof(ActivationResponse)) {
        return XmlToResponse(xmlData);
      }

      if (payloadType == typeof(DeactivationRequest)) {
        return XmlToDeactivation(xmlData);
      }

      throw new System.ArgumentOutOfRangeException("payloadType", "Unknow payload type: " + payloadType);
    }

    /// <summary>
    /// A missing element makes .Element(...).Value throw a null reference error, and a malformed
    /// RequestId makes Guid.Parse throw; both become LicensingPackagerException. The DataBlock is
    /// taken from anywhere in the document.
    /// </summary>
    private static ActivationRequest XmlToRequest(XmlDocument xmlData) {
      try {
        var xDoc = xmlData.ToXDocument();

        var actResErement = xDoc.Element("ActivationRequest");

        return new ActivationRequest(
              actResErement.Element("LicenseKey").Value,
              new DataBlock().FromXDocument(xDoc)) {
          RequestId = System.Guid.Parse(actResErement.Element("RequestId").Value),
        };
      } catch (System.Exception ex) {
        throw new LicensingPackagerException("Unable to unpack ActivationRequest: XML parse error", ex);
      }
    }

    /// <summary>
    /// An empty ExpiryDate maps back to null, mirroring ResponseToXml. ActivationId text goes
    /// through ToNullableInt.
    /// </summary>
    private static ActivationResponse XmlToResponse(XmlDocument xmlData) {
      try {
        var xDoc = xmlData.ToXDocument();

        var actResErement = xDoc.Element("ActivationResponse");

        return new ActivationResponse(
              requestId: System.Guid.Parse(actResErement.Element("RequestId").Value),
              activationId: NullableConverter.ToNullableInt(actResErement.Element("ActivationId").Value),
              issuedDate: System.DateTimeOffset.Parse(actResErement.Element("IssuedDate").Value),
              expiryDate: string.IsNullOrEmpty(actResErement.Element("ExpiryDate").Value) ? (System.DateTimeOffset?)null : System.DateTimeOffset.Parse(actResErement.Element("ExpiryDate").Value),
              responseData: new DataBlock().FromXDocument(xDoc)
            );
      } catch (System.Exception ex) {
        throw new LicensingPackagerException("Unable to unpack ActivationResponse: XML parse error", ex);
      }
    }

    private static DeactivationRequest XmlToDeactivation(XmlDocument xmlData) {
      try {
        var xDoc = xmlData.ToXDocument();

        var deactRessErement = xDoc.Element("DeactivationRequest");

        return new DeactivationRequest(
                deactRessErement.Element("LicenseKey").Value,
                int.Parse(deactRessErement.Element("ActivationId").Value),
                new DataBlock().FromXDocument(xDoc));
      } catch (System.Exception ex) {
        throw new LicensingPackagerException("Unable to unpack DeactivationRequest: XML parse error", ex);
      }
    }

    #endregion
  }
}
