using System;
using Pleasant.Templating;
using SelviTia.Support.Wpf;
using SelviTia.Support;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Defines the standard interface implemented by a Question.
    /// </summary>
    public interface IQuestion
    : IModellerRecordBase, IAuditNamed
    {
        /// <summary>
        /// Gets or sets the unique identifier of the object.
        /// </summary>
        new Guid Id { get; set; }
        /// <summary>
        /// Gets or sets the creation date of the record.
        /// </summary>
        DateTimeOffset? RecordCreatedAt { get; set; }
        /// <summary>
        /// Gets or sets the last modified date of the record.
        /// </summary>
        DateTimeOffset? RecordModifiedAt { get; set; }
        /// <summary>
        /// Gets or sets the version of this record.
        /// </summary>
        int RecordVersion { get; set; }
        /// <summary>
        /// Gets or sets the text of this question.
        /// </summary>
        string QuestionText { get; set; }
        /// <summary>
        /// Gets or sets the title of this question.
        /// </summary>
        string QuestionTitle { get; set; }
        /// <summary>
        /// Gets or sets the type of this question.
        /// </summary>
        QuestionTypeEnum QuestionType { get; set; }
        /// <summary>
        /// Gets the collection of media associated with the answer.
        /// </summary>
        IObservableList<IAnswerMedia> AnswerMedias { get; }
        /// <summary>
        /// Gets the collection of challenges this question is used in.
        /// </summary>
        IObservableList<IChallenge> Challenges { get; }
        /// <summary>
        /// Gets the collection of expected answers to this question.
        /// </summary>
        IObservableList<IExpectedAnswer> ExpectedAnswers { get; }
    }
}
