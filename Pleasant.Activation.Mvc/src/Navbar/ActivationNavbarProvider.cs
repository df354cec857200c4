using Pleasant.Web.Mvc.Navbar;
using Pleasant.Web.Mvc.Navbar.Fluent;
using System;
using System.Collections.Generic;

namespace Pleasant.Activation.Mvc.Navbar
{
	public sealed class ActivationNavbarProvider : INavbarProvider
	{
		/// <summary>
		///     A string to use as an id or name attribute in anchor tags in license menu.
		/// </summary>
		public const string LicenseStatusId = "pleasant_license_status";


		/// <summary>
		/// Declaring PrimaryNavbarProvider as a dependency makes sure it builds first, so the Right
		/// and Admin groups exist before they are edited.
		/// </summary>
		public IEnumerable<Type> Dependencies
		{
			get
			{
				return new[] { typeof(PrimaryNavbarProvider) };
			}
		}

		public void Build(NavbarFactory navbar)
		{

			navbar.EditGroup("Right", right =>
			{

				right.EditGroup("Admin", admin =>
				{
					admin.AddGroup("License")

					.Children(users =>
					{

						// The fixed id lets pages and scripts locate this link by LicenseStatusId.
						users.AddActionLink("Status", "Status", "License").InArea("License").WithId(ActivationNavbarProvider.LicenseStatusId);


					});
				});
			});
		}
	}
}
