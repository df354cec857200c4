/*
 * Contract for per-path access decisions; several implementations may be registered, and Index
 * combines their answers.
 */
namespace Pleasant.VirtualFileSystem.Mvc
{
	using Pleasant.DependencyInjection;

	[Injectable(InjectableCardinality.Many)]
	public interface IVfsAuthorizeHandler
	{
		VfsAuthorization Authorize(string path);
	}
}
