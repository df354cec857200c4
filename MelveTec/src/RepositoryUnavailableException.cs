/*
 * Raised when a current repository is requested while no DataScope is active.
 */
using System;

namespace MelveTec
{
	class RepositoryUnavailableException : Exception
	{
		public RepositoryUnavailableException(string message) : base(message)
		{ }
	}
}
