namespace BelriZo.Data
{
	using System;

	/// <summary>
	/// Collection of known entity id's.
	/// </summary>
	public static class KnownObjectId
	{
		/// <summary>
		/// Defines a collection of credential group ids.
		/// </summary>
		public static class CredentialGroup
		{
			/// <summary>
			/// Gets the root credential group id.
			/// </summary>
			/// <value>The root credential group id.</value>
			public static Guid Root
			{
				get
				{
					// A new Guid is built on every read. Guid is a value type, so callers compare
					// by value.
					return new Guid("9E157E88-DFB8-4ecc-A7AE-0BE5BA084117");
				}
			}
		}
	}
}
