/*
 * Reports that a directory query did not return the expected object and records the query and how
 * many records came back. The message fills a localized format with the query string and that
 * count.
 */
using System;
using BeltaTor.DirectoryServices;
using BeltaTor.Localization;

namespace BeltaTor.Exceptions
{
	public class IdentityDirectoryObjectNotFoundException : IdentityOperationException
	{
		public DirectoryQuery AttemptedQuery { get; protected set; }

		/// <summary>
		/// Uses the generic unknown-error text and leaves AttemptedQuery null.
		/// </summary>
		public IdentityDirectoryObjectNotFoundException() : base(BeltaTor_Resources.UnknownError) {}

		/// <summary>
		/// query must not be null, because QueryString is read while building the message.
		/// </summary>
		public IdentityDirectoryObjectNotFoundException(DirectoryQuery query, int recordsFound) : base(String.Format(BeltaTor_Resources.DirectoryObjectNotFound, query.QueryString, recordsFound))
		{
			AttemptedQuery = query;
		}

        public IdentityDirectoryObjectNotFoundException(DirectoryQuery query, int recordsFound, Exception innerException) : base(String.Format(BeltaTor_Resources.DirectoryObjectNotFound, query.QueryString, recordsFound), innerException)
		{
			AttemptedQuery = query;
		}
	}
}
