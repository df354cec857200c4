/*
 * Challenge question kinds, text or image, each with a display name taken from localized
 * resources.
 */
using System.ComponentModel.DataAnnotations;
using BelriZo.Localization;

namespace BelriZo.Business
{
    public enum QuestionTypeEnum
    {
        /// <summary>
        /// The values are explicit, so reordering the members does not change them.
        /// </summary>
        [Display(Name = "ChallengeQuestionTypeText", ResourceType = typeof(BelriZo_Website_Resources))]
        Text = 0,
        [Display(Name = "ChallengeQuestionTypeImage", ResourceType = typeof(BelriZo_Website_Resources))]
        Image = 1
    }
}
