using System;

namespace Pleasant.Products
{
    public class ProductNaming
    {
        /// <summary>
        /// Default until a product assigns Current, so the name properties never start out null.
        /// </summary>
        private static ProductNaming _current = new ProductNaming(ProductType.Unknown, "Unknown", "PrireTia Software");
        public ProductType Type;

        public static ProductNaming Current
        {
            get
            {
                return _current;
            }
            set
            {
                _current = value;
            }
        }

        /// <summary>
        /// So we have the correct url
        /// </summary>
        public string CodeName { get; set; }

        /// <summary>
        /// Used for title and about bar
        /// </summary>
        public string MarketingName { get; set; }

        /// <summary>
        /// for folders and so on
        /// </summary>
        public string SafeSimpleName
        {
            // Strips every space left after ShortMarketingName, e.g. "Pleasant Work Timer" gives
            // "WorkTimer".
            get { return ShortMarketingName.Replace(" ", ""); }
        }

        /// <summary>
        /// Used for titles
        /// </summary>
        public string ShortMarketingName
        {
            // Removes "Pleasant " wherever it occurs, case-sensitive; names without it pass
            // through unchanged. Throws if MarketingName is null.
            get { return MarketingName.Replace("Pleasant ",""); }
        }

        public ProductNaming(ProductType type, string codeName, string marketingName)
        {
            Type = type;
            CodeName = codeName;
            MarketingName = marketingName;
        }
    }
}
