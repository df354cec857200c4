/*
 * Carries a notification role's id and name to web client views; the empty constructor leaves both
 * unset.
 */
using System;
using System.Web;
using BelriZo.Business;

namespace BelriZo.Website.Areas.WebClient.Models
{
	public class VMRole
	{
		public Guid Id { get; set; }
		public string Name { get; set; }

		public VMRole(NotificationRole role)
		{
			Id = role.Id;
			Name = role.Name;
		}
		public VMRole()
		{
		}
	}
}
