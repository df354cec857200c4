/*
 * Holds the product's fixed code and marketing names, an RSA public key in XML form, and a shared
 * URL factory. CodeName also names the internal database path used by ProgramData.
 */
using Pleasant.Products;

namespace KeywordBuilder.Properties
{
    public class AppInfo
    {
        public const string CodeName = "KeywordBuilder";
        public const string MarketingName = "Pleasant KeywordBuilder";
        public const string PublicKeyXml = "<RSAKeyValue><Modulus>oW2EhA10bjpmIcTvENfrnpHTfpNAFDgvOQJljAe+RpD50dnehg3y8soa592UhcMG0yLzbqghEe0wNad1qUd+HSLUoVFqSAljDNFzlcbL+lB1qX3R6BNBRY/xG1kvCx/5mIe5Oo00rkuKIrt4XNuENtcWzTu/G04o5LBKhItr/A7yM0cMAZbitfoJ7KKdDwo89wnZ3C5yo14ithNYci6NpGHSVLnV3H3fZuQam7zYqxIKD8Nn67teQehqnczBtDcC8f5OkgW5bbKbhKXvtadRdeCkgezUGjUg+43ANZbXrC78gDwYbTIr/459lMP02/GiI/2IJ0mpHPXCoTDaQO4mOw==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        /// <summary>
        /// Built once when the type is initialized and shared by all callers.
        /// </summary>
        public static readonly ProductUrlFactory UrlFactory = new ProductUrlFactory(CodeName);
    }
}
