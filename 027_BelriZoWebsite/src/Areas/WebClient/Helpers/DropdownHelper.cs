using System.Web.Mvc;
using BelriZo.Business;

namespace BelriZo.Website.Areas.WebClient.Helpers
{
	public class DropdownHelper
	{
		public DropdownHelper()
		{
		}
	}
}
