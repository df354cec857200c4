/*
 * One row of a credential's revision list, filled from a CredentialHistoryEntry by copying its
 * revision number, revision type, modification time, name, username, URL and revising user.
 */
using System;
using System.ComponentModel.DataAnnotations;
using NHibernate.Envers;
using BelriZo.Business;
using BelriZo.Localization;
using BeltaTor.Mvc.Localization;

namespace BelriZo.Website.Areas.WebClient.Models
{
    public class VMCredentialHistoryEntry
    {
        public Guid Id { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "CredentialHistoryRevisionNumber")]
        public long RevisionNumber { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "URL")]
        public string Url { get; set; }

        /// <summary>
        /// This label comes from the MVC resource class, while the other labels here use the
        /// website resources.
        /// </summary>
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Username")]
        public string Username { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Name")]
        public string Name { get; set; }
        
        /// <summary>
        /// Holds the Envers revision kind: added, modified or deleted.
        /// </summary>
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "CredentialHistoryRevisionType")]
        public RevisionType RevisionType { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "CredentialHistoryRevisionType")]
        public DateTime DateModified { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "CredentialHistoryRevisionUsername")]
        public string RevisionUsername { get; set; }

        public VMCredentialHistoryEntry()
        {
        }

        /// <summary>
        /// Id takes the entry's CredentialId, not a revision id, so all rows built from one
        /// credential's history share one Id. RevisionNumber is what tells those rows apart.
        /// </summary>
        public VMCredentialHistoryEntry(CredentialHistoryEntry historyEntry)
        {
            Id = historyEntry.CredentialId;
            RevisionNumber = historyEntry.RevisionNumber;
            DateModified = historyEntry.DateModified;
            RevisionType = historyEntry.RevisionType;
            Name = historyEntry.Name;
            Username = historyEntry.Username;
            Url = historyEntry.Url;
            RevisionUsername = historyEntry.RevisionUser;
        }
    }
}
