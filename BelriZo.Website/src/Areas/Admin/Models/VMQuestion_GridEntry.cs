/*
 * Flattens a challenge question into one admin grid row whose column captions come from the
 * localized display attributes. Callers create an empty instance and then call FromQuestion to
 * fill it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using BelriZo.Business;
using BelriZo.Localization;

namespace BelriZo.Website.Areas.Admin.Models
{
    public class VMQuestion_GridEntry
    {
        [ScaffoldColumn(false)]
        public Guid Id { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "ChallengeQuestionType")]
        public QuestionTypeEnum QuestionType { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "ChallengeQuestionTitle")]
        public string QuestionTitle { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "ChallengeQuestionText")]
        public string QuestionText { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "ChallengeQuestionPolicies")]
        public string Policies { get; set; }

        public void FromQuestion(Question question)
        {
            Id = question.Id;
            QuestionType = question.QuestionType;
            QuestionTitle = question.QuestionTitle;
            // Image questions get their answer media count added to the text: text "Pick the cat"
            // with 3 media items shows "Pick the cat (3 images)". For this type AnswerMedia must
            // not be null, or the count throws.
            if (question.QuestionType == QuestionTypeEnum.Image) QuestionText = question.QuestionText + " (" + question.AnswerMedia.Count + " images)";
            else QuestionText = question.QuestionText;
        }
    }
}
