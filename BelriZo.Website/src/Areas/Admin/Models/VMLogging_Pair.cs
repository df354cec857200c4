using System.ComponentModel;

namespace BelriZo.Website.Areas.Admin.Models {
	/// <summary>
	/// Pair of audit data name/value pairs for display viewing comparison.
	/// </summary>
	public class VMLogging_Pair {
		[ReadOnly(true)]
		public string Key { get; set; }
		[ReadOnly(true)]
		public string Value { get; set; }

		public VMLogging_Pair() {
		}

		/// <summary>
		/// Null key or value becomes an empty string, so the view never shows null; only the key is
		/// made readable.
		/// </summary>
		public VMLogging_Pair(string key, string value) {
			//make sure the key goes through the key translator
			Key = BelriZo.Business.AuditData.MakeReadable(key ?? "");
			Value = value ?? "";
		}
	}
}
