using System;
using Pleasant.Core;
using Pleasant.Extensions;

namespace Pleasant.Net.Mail.EmailNormalization
{
    /// <summary>
    /// Metadata about a normalizer for auditing/testing purposes.
    /// </summary>
    public partial class NormalizerMetadata
    {
        /// <summary>
        /// Gets an identifier for the normalizer.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Ensure the identifier allows for instance uniqueness of the containing assembly (strong naming).
        /// </para>
        /// <para>
        /// This defaults to the <see cref="T:Type.SimpleAssemblyQualifiedName"/> value of the normalizer.
        /// </para>
        /// </remarks>
        public string Identifier { get; private set; }

        /// <summary>
        /// Gets a version for the normalizer implementation.
        /// </summary>
        public int Version { get; private set; }

        /// <summary>
        /// Constructs a new <see cref="NormalizerMetadata"/> instance.
        /// </summary>
        /// <param name="identifier">An identifier for the normalizer.</param>
        /// <param name="version">A version for the normalizer implementation.</param>
        public NormalizerMetadata(string identifier, int version)
        {
            // An empty identifier is rejected as well, though also with ArgumentNullException.
            if (string.IsNullOrEmpty(identifier))
            {
                throw new ArgumentNullException("identifier");
            }

            Identifier = identifier;
            // Version is not range-checked, so zero and negative values are accepted.
            Version = version;
        }

        /// <inheritdoc cref="object.Equals(object)"/>
        public override bool Equals(object that)
        {
            // Two instances are equal only when both Identifier and Version match, so a version
            // change makes otherwise identical metadata unequal.
            return Op.Equals(this, that, x => x.Identifier, y => y.Version);
        }

        /// <inheritdoc cref="object.GetHashCode()"/>
        public override int GetHashCode()
        {
            // This hashes the same two members that Equals compares. Keep both methods in step
            // when either changes.
            return Op.GetHashCode(Identifier, Version);
        }
    }
}
