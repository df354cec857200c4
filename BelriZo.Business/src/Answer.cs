/*
 * Holds one user's answer to one question, built either directly from ids and text or from an
 * expected-answer data model. The data-model path resolves the answering user from the model's
 * reset data, using the direct user when present and otherwise the reset user.
 */
using BelriZo.Business.Data;
using System;

namespace BelriZo.Business
{
    public class Answer
    {
        #region Constructor

        public Answer()
        {
        }

        /// <summary>
        /// The media id is set only when it is not Guid.Empty, so passing Guid.Empty leaves the
        /// property at its default, which is also Guid.Empty.
        /// </summary>
        public Answer(Guid userId, Guid questionId, string answerText, Guid answerMediaId)
        {
            UserId = userId;
            QuestionId = questionId;
            AnswerText = answerText;
            if (answerMediaId != Guid.Empty)
            {
                AnswerMediaId = answerMediaId;
            }
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Returns null for a null model. A null plain-text answer becomes an empty string and
        /// missing media becomes Guid.Empty. Question and ResetData are read without null checks,
        /// so both must be present.
        /// </summary>
        public static Answer FromDataModel(IExpectedAnswer model)
        {
            if (model == null)
            {
                return null;
            }

            Answer answer;

            answer = new Answer
            {
                QuestionId = model.Question.Id,
                AnswerText = model.PlainTextAnswer ?? string.Empty,
                AnswerMediaId = model.AnswerMedia == null ? Guid.Empty : model.AnswerMedia.Id,
                AnswerId = model.Id,
                IsAnswered = model.IsAnswered,
            };

            // When ResetData.User is null, the id comes from ResetData.ResetUser.
            answer.UserId = model.ResetData.User != null ? model.ResetData.User.Id : model.ResetData.ResetUser.Id;

            return answer;
        }

        #endregion

        #region Public Properties

        public Guid UserId { get; set; }
             
        public Guid QuestionId { get; set; }

        public string AnswerText { get; set; }
        public Guid AnswerMediaId { get; set; }
        public Guid AnswerId { get; set; }

        public bool IsAnswered { get; set; }
        #endregion
    }
}
