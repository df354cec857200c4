/*
 * Holds the id and name of the credential object whose action set off a notification.
 */
using System;
using Pleasant.Templating;
using BelriZo.Business.Data;
using System.ComponentModel.DataAnnotations;

namespace BelriZo.Business.Templates
{
    public class NotificationCredentialData
	{
		public Guid Id { get; set; }

		public string Name { get; set; }
	}
}
