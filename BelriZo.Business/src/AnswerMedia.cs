/*
 * Wraps a media item as an id plus raw bytes and maps it to and from an answer-media data model.
 * Comparison with a model looks only at the content bytes and ignores the id.
 */
using BelriZo.Business.Data;
using System;
using System.Linq;

namespace BelriZo.Business
{
    public class AnswerMedia
    {
        #region Public Properties

        public Guid Id { get; set; }
        public byte[] MediaContent { get; set; }

        #endregion

        #region Constructor

        public AnswerMedia()
        {
        }

        public AnswerMedia(Guid mediaId, byte[] mediaContent)
        {
            Id = mediaId;
            MediaContent = mediaContent;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns null for a null model. Otherwise the model's byte array reference is assigned as
        /// is.
        /// </summary>
        public static AnswerMedia FromDataModel(IAnswerMedia model)
        {
            if (model == null)
            {
                return null;
            }

            AnswerMedia answerMedia;

            answerMedia = new AnswerMedia
                          {
                              Id = model.Id,
                              MediaContent = model.MediaContent
                          };

            return answerMedia;
        }

        /// <summary>
        /// Overwrites both the id and the content on the given model.
        /// </summary>
        public void CopyToDataModel(IAnswerMedia model)
        {
            model.Id = Id;
            model.MediaContent = MediaContent;
        }

        /// <summary>
        /// Compares byte by byte with SequenceEqual, so equal lengths and values give true whatever
        /// the ids are. A null MediaContent on either side makes SequenceEqual throw
        /// ArgumentNullException.
        /// </summary>
        public bool EqualToModel(IAnswerMedia model)
        {
            return MediaContent.SequenceEqual(model.MediaContent);
        }

        #endregion
    }
}
