/*
 * Business-layer exception family in which each subclass differs only by the ExceptionType tag it
 * sets in its constructor, so callers can catch the base type and branch on the tag instead of the
 * concrete class. Only the base constructor takes an inner exception; every subclass passes null
 * or leaves it at its default.
 */
using System;

namespace BelriZo.Business
{
	public class BLFaultException : Exception
	{
		public BLFaultException(string errorMessage, Exception innerException = null)
			: base(errorMessage, innerException)
		{
			// Subclass constructors run after this line, so their own assignment replaces Default.
			ExceptionType = BLFaultExceptionType.Default;
		}

		/// <summary>
		/// The setter is public, so the tag can also be changed after construction.
		/// </summary>
		public BLFaultExceptionType ExceptionType { get; set; }
	}

	public class BLFaultExceptionAccessDenied : BLFaultException
	{
		public BLFaultExceptionAccessDenied(string errorMessage)
			: base(errorMessage, null)
		{
			ExceptionType = BLFaultExceptionType.AccessDenied;
		}
	}

	public class BLFaultExceptionInvalidArgument : BLFaultException
	{
		public BLFaultExceptionInvalidArgument(string errorMessage)
			: base(errorMessage, null)
		{
			ExceptionType = BLFaultExceptionType.InvalidArgument;
		}
	}

	public class BLFaultExceptionConditionValidationFailure : BLFaultException
	{
		public BLFaultExceptionConditionValidationFailure(string errorMessage)
			: base(errorMessage, null)
		{
			ExceptionType = BLFaultExceptionType.ConditionValidationFailure;
		}
	}
    public class BLFaultExceptionPlaceholderNotUnique : BLFaultException
    {
        public BLFaultExceptionPlaceholderNotUnique(string errorMessage)
			: base(errorMessage)
		{
			ExceptionType = BLFaultExceptionType.PlaceholderNotUnique;
		}
    }

	public class BLFaultExceptionRequireComment : BLFaultException
	{
		public BLFaultExceptionRequireComment(string errorMessage)
			: base(errorMessage)
		{
			ExceptionType = BLFaultExceptionType.RequireComment;
		}
	}
}
