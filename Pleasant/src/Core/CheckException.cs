/*
 * Exception thrown by Check's validation methods; it carries only a message.
 */
using System;

namespace Pleasant.Core
{
	public class CheckException : Exception
	{
		public CheckException(string message)
			: base(message)
		{

		}
	}
}
