/*
 * Holds a credential's id, its latest revision number and three flags saying whether viewing the
 * password, modifying the credential or moving the entry asks for a comment.
 */
using System;
using System.ComponentModel.DataAnnotations;
using BelriZo.Localization;
namespace BelriZo.Website.Areas.WebClient.Models
{
    public class VMCredentialHistory
    {
        public Guid Id { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "LatestRevisionNumber")]
        public long LatestRevisionNumber { get; set; }

        public bool AskForCommentOnViewPassword { get; set; }
        public bool AskForCommentOnModifyCredential { get; set; }
        public bool AskForCommentOnMoveEntry { get; set; }
    }
}
