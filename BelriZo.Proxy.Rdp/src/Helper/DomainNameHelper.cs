using System;

namespace BelriZo.Proxy.Rdp.Helper
{
	public static class DomainNameHelper
	{
		/// <summary>
		/// The NetBIOS name a domain gets by default from its DNS name: the first label in upper case, at most
		/// 15 characters ("corp.example.com" gives "CORP"). Empty when the machine is in no domain.
		/// </summary>
		public static string GetNetbiosNameForDomain(string domainName)
		{
			if (String.IsNullOrWhiteSpace(domainName))
			{
				return "";
			}
			var label = domainName.Trim().Split('.')[0].ToUpperInvariant();
			return label.Length > 15 ? label.Substring(0, 15) : label;
		}
	}
}
