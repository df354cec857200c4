/*
 * Records the outcome of importing one directory object, keyed by its unique id; an import
 * succeeded exactly when Error is null. The generic layer keeps the imported entity and returns it
 * converted to a requested subtype through EntityConverter. DirectoryImportGroupResult adds
 * factories for role imports.
 */
using System;
using Pleasant.DependencyInjection;
using BeltaTor.Model;

namespace BeltaTor.DirectoryServices
{
	public abstract class DirectoryImportResult
	{
		public string UniqueDirectoryId { get; private set; }
		public Exception Error { get; private set; }
		public bool Succeeded { get { return this.Error == null; } }

		protected DirectoryImportResult(string uniqueDirectoryId, Exception error)
		{
			// A null or empty id throws ArgumentNullException, so every result, failed ones
			// included, needs an id.
			if (string.IsNullOrEmpty(uniqueDirectoryId)) throw new ArgumentNullException(nameof(uniqueDirectoryId));

			this.UniqueDirectoryId = uniqueDirectoryId;
			this.Error = error;
		}
	}

	public abstract class DirectoryImportResult<TResult> : DirectoryImportResult where TResult : class
	{
		private readonly TResult _result;
		public T Result<T>() where T : class, TResult
		{
			return EntityConverter.Convert<T>(this._result);
		}

		protected DirectoryImportResult(string uniqueDirectoryId, Exception error, TResult result)
			: base(uniqueDirectoryId, error)
		{
			this._result = result;
		}
	}

	public class DirectoryImportGroupResult : DirectoryImportResult<IRole>
	{
		public DirectoryImportGroupResult(string uniqueDirectoryId, Exception error, IRole result)
			: base(uniqueDirectoryId, error, result)
		{
		}

		public static DirectoryImportGroupResult Success(IRole role)
		{
			// The id is taken from the role, so the role must be non-null and carry a non-empty
			// UniqueDirectoryId.
			return new DirectoryImportGroupResult(role.UniqueDirectoryId, null, role);
		}

		public static DirectoryImportGroupResult Failure(string uniqueDirectoryId, Exception error)
		{
			// No role exists in this case, so the stored result is null.
			return new DirectoryImportGroupResult(uniqueDirectoryId, error, null);
		}

		public static DirectoryImportGroupResult Failure(IRole role, Exception error)
		{
			// Keeps the role alongside the error, so Result still returns it for a failed import.
			return new DirectoryImportGroupResult(role.UniqueDirectoryId, error, role);
		}
	}
}
