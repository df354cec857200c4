/*
 * Copies a notification user's id, display name and user name into a view model whose two name
 * fields take localized display labels; the empty constructor creates one without a source user.
 */
using System;
using System.ComponentModel.DataAnnotations;
using BelriZo.Business;
using BelriZo.Localization;
namespace BelriZo.Website.Areas.WebClient.Models
{
	public class VMUser
	{
		public Guid Id { get; set; }

		[Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "FullName")]
		public string FullName { get; set; }

		[Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Username")]
		public string Username { get; set; }

		public VMUser(NotificationUser user)
		{
			Id = user.Id;
			FullName = user.DisplayName;
			Username = user.UserName;
		}

		public VMUser()
		{
		}
	}
}
