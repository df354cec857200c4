/*
 * Fixed product identity: a code name, a display name, a URL factory built from the code name, and
 * an RSA public key in XML.
 */
using Pleasant.Configuration;
using Pleasant.Products;

namespace BelriZo.Data.Properties
{
	public class AppInfo
	{
		public const string CodeName = "BelriZo";
		public const string MarketingName = "Contoso Password Server";
		public static readonly ProductUrlFactory UrlFactory = new ProductUrlFactory(CodeName);

		/// <summary>
		/// Only a modulus and exponent are present, so this key can verify or encrypt but cannot
		/// sign or decrypt.
		/// </summary>
		public const string PublicKeyXml = @"<RSAKeyValue><Modulus>z6gSQyf5UkaBjlgitwMZBpfMP5yznGa3MEVUhrGrjqTb0xsX+ResXAaOr2ameS8e6b3xICzwhfEhjEWokv+zlJ7Mo9i55NKhpi04DQIUJsfQERYg/keenKY/ADl7emk9FIVP2WOqnuDESFejpceYKThGGUgAz32E4SpflziVbCBHr+2TpR1xLxw99XbAQDocjBMfJd3o3xb4rb/dvqt1J+LSQmHZ7cNeqei+DbaLCxai5gZirwp+CI4Ta0ZZ6gu5WimKKhDfjmPSOUBczMIpEcbj3vn4arwqyTD93n5FeVfZZiDAwbC0yyHbEyZkc925DlT2lE3cltPuGaDz2x3NQw==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
	}
}
