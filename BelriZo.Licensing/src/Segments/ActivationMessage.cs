/*
 * Holds one activation status message as a data segment entry under a public key, returned exactly
 * as stored because its conversion is the identity.
 */
namespace BelriZo.Licensing.Segments
{
    using global::Pleasant.Licensing.Data;

    public class ActivationMessage : DataSegment
    {
        public const string MessageKey = "ActivationStatusMessage";

        public string Message
        {
            get { return this.Getter(MessageKey, x => x); }
            set { this.Setter(MessageKey, value); }
        }
    }
}
