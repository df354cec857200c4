using System.Collections.Generic;

namespace Pleasant.Context
{
	/// <summary>Values kept for the current unit of work (a web request, a thread).</summary>
	public interface IAmbientContext : IDictionary<string, object>
	{
		T Get<T>(string key);
	}
}
