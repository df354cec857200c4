namespace BelriZo.Proxy
{
	/// <summary>
	/// How a value is carried in a request: in the query string or quoted.
	/// </summary>
	public enum TransferTypeEnum
	{
		QueryString,
		Quoted
	}
}
