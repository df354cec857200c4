using System.Text;
using Org.BouncyCastle.Asn1;

namespace BelriZo.Proxy.Rdp.CredSSP
{
	/// <summary>
	/// The login CredSSP hands the server (MS-CSSP 2.2.1.2), as password credentials (credType 1):
	/// SEQUENCE { [0] credType, [1] OCTET STRING of SEQUENCE { [0] domainName, [1] userName, [2] password } },
	/// the names and password in UTF-16LE.
	/// </summary>
	class TSCredentials : IByteBuildable
	{
		public TSCredentials(string domainName, string userName, string password)
		{
			DomainName = domainName;
			UserName = userName;
			Password = password;
		}

		/// <summary>
		/// Parsing reads only field [1], and credType [0] is ignored. A missing inner field decodes
		/// to an empty string.
		/// </summary>
		public TSCredentials(byte[] src)
		{
			var credentials = (Asn1Sequence)Asn1Object.FromByteArray(Field(Asn1Sequence.GetInstance(src), 1));
			DomainName = Encoding.Unicode.GetString(Field(credentials, 0));
			UserName = Encoding.Unicode.GetString(Field(credentials, 1));
			Password = Encoding.Unicode.GetString(Field(credentials, 2));
		}

		public string DomainName { get; private set; }
		public string UserName { get; private set; }
		public string Password { get; private set; }

		/// <summary>
		/// Build always writes credType 1. Null values are written as empty strings, so they parse
		/// back as "".
		/// </summary>
		public byte[] Build()
		{
			var credentials = new DerSequence(Text(0, DomainName), Text(1, UserName), Text(2, Password));
			return new DerSequence(new DerTaggedObject(true, 0, new DerInteger(1)),
				new DerTaggedObject(true, 1, new DerOctetString(credentials.GetEncoded()))).GetEncoded();
		}

		private static DerTaggedObject Text(int tag, string value)
		{
			// The explicit tagging here matches the way Field unwraps each element with
			// GetInstance(field, true).
			return new DerTaggedObject(true, tag, new DerOctetString(Encoding.Unicode.GetBytes(value ?? "")));
		}

		private static byte[] Field(Asn1Sequence sequence, int tag)
		{
			// The foreach casts every element, so an untagged element throws InvalidCastException.
			foreach (Asn1TaggedObject field in sequence)
			{
				if (field.TagNo == tag) return Asn1OctetString.GetInstance(field, true).GetOctets();
			}
			return new byte[0];
		}
	}
}
