namespace BeltaTor.TwoFactor.YubiKey.Embedded
{
    /// <summary>
    /// An invalid character appears in a ModHex encoded string that is written in Dvorak.
    /// </summary>
    /// <remarks>
    /// YubiCo's common implementation for decoding ModHex does not support Dvorak; this is our own 
    /// personal encoding difference.
    /// </remarks>
    public class DvorakEncodingException : ModHexEncodingException
    {
        /// <summary>
        /// Derives from ModHexEncodingException, so a catch of the base type also catches Dvorak
        /// decoding failures.
        /// </summary>
        public DvorakEncodingException(string message)
            : base(message)
        {
        }
    }
}
