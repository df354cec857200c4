/*
 * Holds what the credential list view needs for a virtual group: its name, tag id, custom field
 * list and the flags that switch favourites and archive on or off.
 */
using System;
using System.ComponentModel.DataAnnotations;
using BelriZo.Business;
using BelriZo.Localization;

namespace BelriZo.Website.Areas.WebClient.Models
{
    public class VMCredentialVirtualGroup : ICredentialListVM
    {
        public string Name { get; set; }
        public Guid TagId { get; set; }

        public string TagName { get; set; }

        public string[] CustomFields { get; set; }

        public bool EnableFavourites { get; set; }

        public bool EnableArchive { get; set; }
    }
}
