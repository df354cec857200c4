/*
 * Contract for credential list view models: a custom fields array plus favourites and archive
 * toggles the view reads.
 */
using BelriZo.Business.Data;
using System.ComponentModel.DataAnnotations;
using System.Web;
using System.Web.Mvc;

namespace BelriZo.Website.Areas.WebClient.Models
{
	public interface ICredentialListVM
	{
		string[] CustomFields
		{
			get;
			set;
		}

		bool EnableFavourites
		{
			get;
			set;
		}

		bool EnableArchive
		{
			get;
			set;
		}
	}
}
