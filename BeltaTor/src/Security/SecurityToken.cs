using System;
using System.Text;

namespace BeltaTor.Security
{
    /// <summary>
    /// Represents security token used for authentication credentials.
    /// </summary>
    /// <remarks>
    /// Do not design your system assuming SecurityToken instances are singletons.
    /// </remarks>
    public sealed class SecurityToken
    {
        /// <summary>
        /// Used directly as the HMAC key, so it must not be changed after construction.
        /// </summary>
        private readonly byte[] _data;

        /// <summary>
        /// Creates a new security token using the provided data as the key for this instance.
        /// </summary>
        internal SecurityToken(string securityStamp)
        {
            // Uses the UTF-16 bytes of the stamp. Changing the encoding would invalidate every
            // code that has been issued.
            this._data = Encoding.Unicode.GetBytes(securityStamp);
        }

        /// <summary>
        /// Creates a new security token using the provided data as the key for this instance.
        /// </summary>
        public SecurityToken(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            // we clone the data so that if the caller does something with the data this instance does not become corrupt
            this._data = (byte[])data.Clone();
        }

        /// <summary>
        /// Gets the data held in this instance.
        /// </summary>
        /// <remarks>
        /// The caller cannot modify the returned data.
        /// </remarks>
        internal byte[] GetDataNoClone()
        {
            return this._data;
        }
    }
}
