namespace BeltaTor.DirectoryServices
{
	/// <summary>
	/// Base query shape shared by directory types; the Initialize methods reset the filters before
	/// each search.
	/// </summary>
	public abstract class DirectoryQuery
	{
		/// <summary>
		///   Gets or sets the directory search query base (used as the default DN for search).
		/// </summary>
		public virtual string Base { get; set; }

		/// <summary>
		///   Gets or sets a value indicating whether the base is a absolute value as opposed to a relative location within a
		///   naming context.
		/// </summary>
		public virtual bool AbsoluteBase { get; set; }

		/// <summary>
		///   Gets or sets a raw directory search query string.
		/// </summary>
		public virtual string QueryString { get; set; }

		public abstract void InitializeUserQuery(DirectorySchema schema);
		public abstract void InitializeGroupQuery(DirectorySchema schema);
		public abstract void AddFilter(string field, string value);
		public abstract void ClearFilters();
	}
}
