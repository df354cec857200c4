/*
 * Stores the licensed edition's key, name and license key as string entries of a data segment,
 * each under its own key prefixed with Edition., with no conversion on read or write.
 */
namespace BelriZo.Licensing.Segments
{
    using global::Pleasant.Licensing.Data;

    public class Edition : DataSegment
    {
        private const string EditionKeyKey = "Edition.Key";
        private const string NameKey = "Edition.Name";
        private const string LicenseKeyKey = "Edition.LicenseKey";

        public string EditionKey
        {
            get { return this.Getter(EditionKeyKey, x => x); }
            set { this.Setter(EditionKeyKey, value); }
        }

        public string Name 
        { 
            get { return this.Getter(NameKey, x => x); }
            set { this.Setter(NameKey, value); } 
        }
        
        public string LicenseKey 
        {
            get { return this.Getter(LicenseKeyKey, x => x); }
            set { this.Setter(LicenseKeyKey, value); }
        }

        /// <summary>
        /// Names the known edition keys as constants only; nothing in this class checks that
        /// EditionKey holds one of them, so any string is accepted.
        /// </summary>
        public struct EditionKeys
        {
            public const string Standard = "Standard";
            public const string Enterprise = "Enterprise";
            public const string EnterprisePlus = "EnterprisePlus";
            public const string EnterprisePlusProxy = "EnterprisePlusProxy";
            public const string ResetServer = "ResetServer";
        }
    }
}
