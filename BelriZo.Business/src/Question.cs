/*
 * Represents a question with a title, type, text and, for image questions, a list of answer media,
 * and maps it to and from a question data model. Loading copies media only for the Image type.
 * Saving reconciles the model's media collection with the current list by comparing content bytes.
 * Model media whose bytes match no current item are removed, and unmatched current items are added
 * as new data-model media. For every other type the collection is cleared.
 */
using BelriZo.Business.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using MelveTec;

namespace BelriZo.Business
{
    public class Question
    {
        #region Public Properties

        public Guid Id { get; set; }
        public string QuestionTitle { get; set; }
        public QuestionTypeEnum QuestionType { get; set; }
        public string QuestionText { get; set; }
        public List<AnswerMedia> AnswerMedia { get; set; }

        #endregion

        #region Constructor

        public Question()
        {
        }

        /// <summary>
        /// A null id becomes Guid.Empty. The media sequence is copied into a new list, so later
        /// changes to the caller's collection do not reach this object. A null sequence leaves
        /// AnswerMedia null.
        /// </summary>
        public Question(Guid? id, string title, QuestionTypeEnum type, string questionText, IEnumerable<AnswerMedia> answerMedia = null)
        {
            Id = id ?? Guid.Empty;
            QuestionTitle = title;
            QuestionType = type;
            QuestionText = questionText;

            if (answerMedia != null)
            {
                AnswerMedia = new List<AnswerMedia>(answerMedia);
            }
        }

        /// <summary>
        /// Builds an unsaved text question with Guid.Empty as its id.
        /// </summary>
        public static Question Test(string title, string questionText, IEnumerable<AnswerMedia> answerMedia = null)
        {
            return new Question(null, title, QuestionTypeEnum.Text, questionText, answerMedia);
        }

        #endregion

        #region Static Methods

        public static Question FromDataModel(IQuestion model)
        {
            if (model == null)
            {
                return null;
            }

            Question question;

            question = new Question
            {
                Id = model.Id,
                QuestionTitle = model.QuestionTitle,
                QuestionType = model.QuestionType,
                QuestionText = model.QuestionText,
            };

            // For non-image types AnswerMedia stays null, even when the model holds media.
            if (question.QuestionType == QuestionTypeEnum.Image)
            {
                question.AnswerMedia = model.AnswerMedias.Select(BelriZo.Business.AnswerMedia.FromDataModel).ToList();
            }

            return question;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The Id is written onto the model as well as the descriptive fields.
        /// </summary>
        public void CopyToDataModel(IQuestion model)
        {
            model.Id = Id;
            model.QuestionTitle = QuestionTitle;
            model.QuestionType = QuestionType;
            model.QuestionText = QuestionText;

            if (QuestionType == QuestionTypeEnum.Image)
            {
                // A null list counts as empty, so every existing model media is removed.
                var currentMedia = AnswerMedia ?? new List<BelriZo.Business.AnswerMedia>();
                // A model media is kept only if some current item has identical bytes. For
                // example, with current [A,B] and model [A,C], C is removed. ToList materializes
                // the matches first, so the collection is not modified while it is being
                // enumerated.
                var mediaToRemove = model.AnswerMedias.Where(oldMedia => currentMedia.All(f => f.MediaContent.SequenceEqual(oldMedia.MediaContent) == false)).ToList();
                foreach (var media in mediaToRemove)
                {
                    model.AnswerMedias.Remove(media);
                }

                foreach (var blMedia in currentMedia)
                {
                    // SingleOrDefault throws if two model media carry identical bytes. Continuing
                    // the example, A is found and B is not, so B gets a new entry. If the current
                    // list holds B twice, the second pass finds the entry just added and does not
                    // add it again.
                    var dataModelMedia = model.AnswerMedias.SingleOrDefault(f => f.MediaContent.SequenceEqual(blMedia.MediaContent));
                    if (dataModelMedia == null)
                    {
                        // The new data-model media is created through a repository in its own
                        // DataScope. It takes its Id and bytes from the business object before it
                        // is added.
                        using (var ds = new DataScope())
                        {
                            dataModelMedia = ds.Repository.New<IAnswerMedia>();
                            blMedia.CopyToDataModel(dataModelMedia);
                            model.AnswerMedias.Add(dataModelMedia);
                        }
                    }
                }
            }
            else
            {
                // Non-image questions keep no media on the model.
                model.AnswerMedias.Clear();
            }
        }

        #endregion
    }
}
