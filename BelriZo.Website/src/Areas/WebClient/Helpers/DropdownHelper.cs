using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using BelriZo.Business;
using BelriZo.Business.Data;
using MelveTec;

namespace BelriZo.Website.Areas.WebClient.Helpers
{
	/// <summary>
	/// The choices of the user and role drop-downs of the entry panels: each user or role by name, its id the value.
	/// </summary>
	public class DropdownHelper
	{
		public DropdownHelper()
		{
		}

		public static IEnumerable<SelectListItem> UserChoices(BelriZoDataContext dataContext)
		{
			using (var scope = new DataScope())
			{
				return scope.Repository.Linq<IUser>().OrderBy(u => u.UserName).ToList()
					.Select(u => new SelectListItem { Value = u.Id.ToString(), Text = u.UserName }).ToList();
			}
		}

		public static IEnumerable<SelectListItem> RoleChoices(BelriZoDataContext dataContext)
		{
			using (var scope = new DataScope())
			{
				return scope.Repository.Linq<IRole>().OrderBy(r => r.Name).ToList()
					.Select(r => new SelectListItem { Value = r.Id.ToString(), Text = r.Name }).ToList();
			}
		}
	}
}
