/*
 * Exposes an outcome as a success flag, an exception and a distinguished name.
 */
#region usings

using BeltaTor.Model;

#endregion

namespace BeltaTor.DirectoryServices
{
	public interface IDirectoryImportResult
	{
		bool Succeeded { get; }
		System.Exception Error { get; }
		string DistinguishedName { get; }
	}
}
