/*
 * InvalidOperationException subtype that adds no message or data of its own.
 */
using System;

namespace MelveTec
{
	public class TransactionStateException : System.InvalidOperationException
	{
		public TransactionStateException()
		{
		}
	}
}
