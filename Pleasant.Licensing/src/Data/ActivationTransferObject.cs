/*
 * Writes a product key, a plugin version and payload bytes to a stream as a small text file, and
 * reads such a file back. The file has four header lines: a format marker, the product line, the
 * plugin line and a payload marker. The payload follows as UTF-8 text. SaveToStream writes the
 * headers in that order. LoadFromStream checks each header in the same order and throws
 * LicensingPackagerException as soon as one is missing or wrong.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using Pleasant.Extensions;
using Pleasant.Licensing.Exceptions;

namespace Pleasant.Licensing.Data
{
    public sealed class ActivationTransferObject
    {
        /// <summary>
        /// These header texts are written by SaveToStream and matched by LoadFromStream, so both
        /// sides must use the same strings.
        /// </summary>
        private const string VersionLeader = "Payload File Format v1";
        private const string ProductLeader = "Product: ";
        private const string PluginLeader  = "Plugin:  ";
        private const string PayloadLeader = "+++ Payload +++";

        /// <summary>
        /// Null means no version has been set, and the getter then reports 1.0.0.
        /// </summary>
        private string _pluginVersion;

        [ExcludeFromCodeCoverage]
        public ActivationTransferObject() {}

        public ActivationTransferObject(IActivationPluginMetadata pluginMetadata, byte[] payload)
        {
            ProductKey = pluginMetadata.ProductKey;
            // The version is stored as text; PluginVersion reads it back.
            _pluginVersion = pluginMetadata.PluginVersion.ToString();
            Payload = payload;
        }

        public string ProductKey { get; set; }

        public string PluginVersion
        {
            [ExcludeFromCodeCoverage]
            get { return _pluginVersion ?? new Version(1, 0, 0).ToString(); }

            [ExcludeFromCodeCoverage]
            set
            {
                // A blank or whitespace value clears the field instead of storing it, which brings
                // back the 1.0.0 fallback.
                if (string.IsNullOrWhiteSpace(value))
                {
                    _pluginVersion = null;
                    return;
                }

                Version ignoreThis;
                // The parse only validates the value. The original text is kept, so "2.1" stays
                // "2.1".
                if (!Version.TryParse(value, out ignoreThis))
                {
                    throw new ArgumentException("PluginVersion must be a parsable version number.", "value");
                }
                _pluginVersion = value;
            }
        }

        public byte[] Payload { get; set; }

        public void SaveToStream(Stream stream)
        {
            if (!stream.CanWrite)
            {
                throw new ArgumentOutOfRangeException("stream", "Stream must be writeable");
            }

            // The writer is flushed but not disposed, so the caller's stream stays open after
            // saving.
            var sw = new StreamWriter(stream);

            sw.WriteLine(VersionLeader);
            sw.WriteLine(ProductLeader + ProductKey);
            sw.WriteLine(PluginLeader + PluginVersion);
            sw.WriteLine(PayloadLeader);
            // The payload is written as UTF-8 text, and LoadFromStream encodes it back as UTF-8.
            // The bytes come back unchanged only when they form valid UTF-8.
            sw.Write(Encoding.UTF8.GetString(Payload));
            sw.Flush();
        }

        public static ActivationTransferObject LoadFromStream(Stream stream)
        {
            if (!stream.CanRead)
            {
                throw new ArgumentOutOfRangeException("stream", "Stream must be readable");
            }

            // Disposing the reader also closes the caller's stream.
            using (var sr = new StreamReader(stream))
            {
                var leader = sr.ReadLine();
                if (leader == null || leader != VersionLeader)
                {
                    throw new LicensingPackagerException("Unknown ActivationTransferObject format");
                }

                leader = sr.ReadLine();
                // A missing line is replaced by an empty string before the prefix is stripped, so
                // SkipUntil is never handed null.
                var product = (leader ?? "").SkipUntil(ProductLeader, true);
                if (product == null)
                {
                    throw new LicensingPackagerException("Unexpected ActivationTransferObject format");
                }

                leader = sr.ReadLine();
                var version = (leader ?? "").SkipUntil(PluginLeader, true);
                // The version line must parse as a Version. The parsed form is what gets stored,
                // not the raw text.
                Version parsedVersion;
                if (version == null || !Version.TryParse(version, out parsedVersion))
                {
                    throw new LicensingPackagerException("Unexpected ActivationTransferObject format");
                }

                leader = sr.ReadLine();
                if (leader == null || leader != PayloadLeader)
                {
                    throw new LicensingPackagerException("Unknown ActivationTransferObject format");
                }

                // Everything after the payload marker, including any line breaks, becomes the
                // payload.
                var content = Encoding.UTF8.GetBytes(sr.ReadToEnd());
                // The object initializer runs inside the class, so it can set the private
                // _pluginVersion directly and bypass the PluginVersion setter.
                return new ActivationTransferObject
                           {
                               ProductKey = product, 
                               _pluginVersion = parsedVersion.ToString(), 
                               Payload = content
                           };
            }
        }
    }
}
