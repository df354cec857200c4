/*
 * Carries a normalizer's name and description, both set once in the constructor; ToString returns
 * only the name, so listings and logs show the name alone.
 */
using System.ComponentModel.DataAnnotations;

namespace Pleasant.Net.Mail.EmailNormalization {
    public partial class NormalizerMetadata {
        public string Name { get; private set; }

        public string Description { get; private set; }

        public NormalizerMetadata(string name, string description) {
            Name = name;
            Description = description;
        }

        public override string ToString() {
            return Name;
        }
    }
}
