/*
 * Base for connection-specific schemas: it holds non-null field mappings, which default to an
 * empty set, and requires each subclass to validate itself against a directory and user type.
 */
using System;
using System.Collections.Generic;
using BeltaTor.Messages;
using BeltaTor.Model;

namespace BeltaTor.DirectoryServices
{
	public abstract class DirectorySchema
	{
		protected DirectorySchema()
			: this(new DirectoryFieldMappings())
		{
		}

		protected DirectorySchema(DirectoryFieldMappings fieldMappings)
		{
			// A null argument throws here, so FieldMappings is never null.
			if (fieldMappings == null) throw new ArgumentNullException(nameof(fieldMappings));

			this.FieldMappings = fieldMappings;
		}

		public DirectoryFieldMappings FieldMappings { get; private set; }

		public abstract IEnumerable<IdentityValidationMessage> Validate<TDirectory, TUser>(TDirectory directory, DirectoryManager messages)
			where TDirectory : class, IUserDirectory
			where TUser : class, IUser;
	}
}
