/*
 * Feedback form model: the reporter email and message are bound from input and validated with
 * localized messages, while three readonly fields label the product, source system and feedback
 * type.
 */
using System.ComponentModel.DataAnnotations;
using BelriZo.Localization;

namespace BelriZo.Website.Models
{
    public class VMFeedbackData
    {
        /// <summary>
        /// Email is optional, because EmailAddress lets null through, so only a missing Message
        /// blocks submission.
        /// </summary>
        [Display(ResourceType = typeof (BelriZo_Website_Resources), Name = "Email")]
        [EmailAddress(ErrorMessageResourceType = typeof (BelriZo_Website_Resources), ErrorMessageResourceName = "EmailMustBeValid")]
        public string ReporterEmail { get; set; }

        [Display(ResourceType = typeof (BelriZo_Website_Resources), Name = "Message")]
        [Required(ErrorMessageResourceType = typeof (BelriZo_Website_Resources), ErrorMessageResourceName = "MessageCannotBeEmpty")]
        public string Message { get; set; }

        /// <summary>
        /// Readonly fields cannot change after construction, so every instance carries these same
        /// three values.
        /// </summary>
        public readonly string ProductName = "PasswordServer";
        public readonly string SourceSystem = "Client Web";
        public readonly string FeedbackType = "Suggestion";
    }
}
