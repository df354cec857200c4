/*
 * Holds fixed identity values for the application: two names, an RSA public key in XML form, and
 * one shared URL factory.
 */
using Pleasant.Products;


namespace BerryExtract.Properties
{
    public class AppInfo
    {

        public const string CodeName = "BerryExtract";
        public const string MarketingName = "Berry Extract";
        /// <summary>
        /// Only the modulus and exponent are given, so this key can verify or encrypt but never
        /// sign.
        /// </summary>
        public const string PublicKeyXml = "<RSAKeyValue><Modulus>2DEpAMy4IGvrHu8Q/P7R5GlplJu0+4I9t+GqB3c25bJjm+/TYbdmu3RhN3mnmdlAuyiHSwr+Ef3jO9Xxaefz2keVyuL0OGW0JlIdoDyM1/JXS/dFGVK4Ct83943Tv8mxiPN2fUfYiFOL/kF3ZlR17KbfVHf15imNfJZVTPwpVOoQ/p9frQ9UaA7oHaoyI7tJvnVad9oEM5F71viO+FPZkqIbsDsjX1nSGrXsizHaF037wHYAGQva2cXBEs7HYVbkN1x5G9y6g9jTGtZsVlVGtKoWRACIgdRdCuktBk3ahJuRVcS1+RXXPwiVENAP438h+6LHzySzeRjoqnbzcVf1tQ==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        /// <summary>
        /// This passes its own literal rather than CodeName, so changing one name leaves the other
        /// as it was.
        /// </summary>
        public static readonly ProductUrlFactory UrlFactory = new ProductUrlFactory("BerryExtract");
    }


}
