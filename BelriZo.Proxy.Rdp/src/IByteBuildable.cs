namespace BelriZo.Proxy.Rdp
{
	/// <summary>
	/// A protocol message that gives its bytes as they go on the wire.
	/// </summary>
	interface IByteBuildable
	{
		byte[] Build();
	}
}
