/*
 * Wraps a delegate as an IVfsAuthorizeHandler and offers factories for common path rules.
 */
namespace Pleasant.VirtualFileSystem.Mvc
{
	using System;

	public sealed class SimpleVfsAuthorizeHandler : IVfsAuthorizeHandler
	{
		private readonly Func<string, VfsAuthorization> _authHandler;

		public SimpleVfsAuthorizeHandler(Func<string, VfsAuthorization> authHandler)
		{
			if (authHandler == null)
			{
				throw new ArgumentNullException("authHandler");
			}

			_authHandler = authHandler;
		}

		public VfsAuthorization Authorize(string path)
		{
			return _authHandler(path);          
		}

		/// <summary>
		/// Creates a new instance on each access.
		/// </summary>
		public static IVfsAuthorizeHandler AllowAll
		{
			get { return new SimpleVfsAuthorizeHandler(x => VfsAuthorization.Allow); }
		}

		/// <summary>
		/// Returns Unknown, not Deny, for paths that don't match, so other handlers still decide;
		/// the match ignores case, e.g. AllowStartsWith("public") allows both "Public/a.png" and
		/// "publicity/x".
		/// </summary>
		public static IVfsAuthorizeHandler AllowStartsWith(string startsWith)
		{
			return new SimpleVfsAuthorizeHandler(
				x => x.StartsWith(startsWith, StringComparison.InvariantCultureIgnoreCase)
				? VfsAuthorization.Allow
				: VfsAuthorization.Unknown);			
		}

		/// <summary>
		/// Pairing this with any Allow handler still blocks matching paths, because a single Deny
		/// makes Index reject the request.
		/// </summary>
		public static IVfsAuthorizeHandler DenyStartWith(string startsWith)
		{
			return new SimpleVfsAuthorizeHandler(
				x => x.StartsWith(startsWith, StringComparison.InvariantCultureIgnoreCase)
				? VfsAuthorization.Deny
				: VfsAuthorization.Unknown);
		}

	}
}
