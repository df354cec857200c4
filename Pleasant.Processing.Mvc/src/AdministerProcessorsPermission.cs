/*
 * Defines the admin permission for managing automated action chains and scheduling, with a fixed
 * identifier, a display name, a description and the single category Admin.
 */
using Pleasant.Authorization;
using System.Collections.Generic;

namespace Pleasant.Processing.Mvc
{
	public class AdministerProcessorsPermission : Permission
	{
		public const string Id = "ECF4EE38-3D08-4A29-92E6-19E45C2C3D91";

		public override string Identifier
		{
			get { return AdministerProcessorsPermission.Id; }
		}

		public override string Name
		{
			get { return "Administer Automated Actions"; }
		}

		public override string Description
		{
			get { return "Allows the user to manage automated action chains and scheduling"; }
		}

		public override IEnumerable<string> Category
		{
			get { return new[] { "Admin" }; }
		}
	}
}
