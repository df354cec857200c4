using System.Collections.Generic;

namespace Pleasant.DataValidation
{
	/// <summary>An object that reports what keeps it from being valid.</summary>
	public interface IValidated
	{
		IEnumerable<string> ValidationErrors { get; }
	}
}
