/*
 * A serializable record of a product key, its allowed registration count, its expiry dates and
 * customer details, signed as a whole. Sign and VerifySignature both turn the fields into one
 * string through FieldsToString, UTF-8 encode it, and sign or verify it with AsymmetricEncryption.
 */
using System;
using System.Runtime.Serialization;
using System.Text;
using Pleasant.Extensions;
using Pleasant.Security;

namespace Pleasant.Registration.Service.Contract
{
    [DataContract]
    public class ProductKey
    {
        [DataMember]
        public string Key { get; set; }

        [DataMember]
        public int AllowedRegistrationCount { get; set; }

        [DataMember]
        public DateTimeOffset RegistrationExpiry { get; set; }

        [DataMember]
        public DateTimeOffset ApplicationExpiry { get; set; }

        [DataMember]
        public string ProductSlug { get; set; }

        [DataMember]
        public string CustomerName { get; set; }

        [DataMember]
        public string CustomerEmail { get; set; }

        [DataMember]
        public string CustomerAddress { get; set; }

        [DataMember]
        public string CustomerPhoneNumber { get; set; }

        /// <summary>
        /// Protected but still a data member, so it travels with the serialized key while outside
        /// code can set it only through Sign.
        /// </summary>
        [DataMember]
        protected byte[] Signature { get; set; }

        /// <summary>
        /// Concatenates the fields in a fixed order with no separators, with dates in the invariant
        /// culture so that signer and verifier build the same text. Changing the field order or the
        /// formatting invalidates existing signatures.
        /// </summary>
        private string FieldsToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Key);
            sb.Append(AllowedRegistrationCount);
            sb.Append(RegistrationExpiry.ToString(System.Globalization.CultureInfo.InvariantCulture));
            sb.Append(ApplicationExpiry.ToString(System.Globalization.CultureInfo.InvariantCulture));
            sb.Append(ProductSlug);
            sb.Append(CustomerName);
            sb.Append(CustomerEmail);
            sb.Append(CustomerAddress);
            sb.Append(CustomerPhoneNumber);
            return sb.ToString();
        }

        /// <summary>
        /// Call after the last field change; editing any field afterwards makes VerifySignature
        /// return false.
        /// </summary>
        public void Sign(string privateKeyXml)
        {
            Signature = AsymmetricEncryption.Sign(privateKeyXml, Encoding.UTF8.GetBytes(FieldsToString()));
        }

        public bool VerifySignature(string publicKeyXml)
        {
            return AsymmetricEncryption.Verify(publicKeyXml, Signature, Encoding.UTF8.GetBytes(FieldsToString()));
        }
    }
}
