using System;
using BelriZo.Business.Data;

namespace BelriZo.Business
{
    public class ProxyRootCertificate
    {
        public Guid Id { get; set; }

        /// <summary>
        /// Base64 encoded certificate.
        /// </summary>
        public string Certificate { get; set; }

        /// <summary>
        /// Base64 encoded key.
        /// </summary>
        public string Key { get; set; }

        public static ProxyRootCertificate FromDataModel(IProxyRootCertificate model)
        {
            if (model == null)
            {
                return null;
            }

            return new ProxyRootCertificate {
                Id = model.Id,
                Certificate = model.Certificate,
                Key = model.Key
            };
        }

        /// <summary>
        /// Copies the proxy root certificate to a database model - no validation performed.
        /// </summary>
        internal void CopyToDataModel(IProxyRootCertificate model)
        {
            // Null source fields leave the model's existing values unchanged, so this can fill or
            // overwrite fields but cannot clear them.
            model.Certificate = Certificate ?? model.Certificate;
            model.Key = Key ?? model.Key;
        }

    }
}
