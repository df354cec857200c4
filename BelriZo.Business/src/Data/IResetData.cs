using System;
using BeltaTor.Model;
using Pleasant.Templating;
using SelviTia.Support.Wpf;
using SelviTia.Support;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Defines the standard interface implemented by ResetData.
    /// </summary>
    public interface IResetData
    : IModellerRecordBase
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
        /// Gets or sets the version of this reset data object.
        /// </summary>
        int RecordVersion { get; set; }
        /// <summary>
        /// Gets or sets the number of answers correct during last reset attempt.
        /// </summary>
        int AnswersCorrect { get; set; }
        /// <summary>
        /// Gets or sets the number of questions answered last reset attempt.
        /// </summary>
        int QuestionsAnswered { get; set; }
        /// <summary>
        /// Gets or sets the number of times the reset of the password has failed.
        /// </summary>
        int ResetFailureCount { get; set; }
        /// <summary>
        /// Gets the collection of ExpectedAnswers associated this ResetData record.
        /// </summary>
        IObservableList<IExpectedAnswer> ExpectedAnswers { get; }
        /// <summary>
        /// Gets or sets the ResetUser associated with this ResetData.
        /// </summary>
        IResetUser ResetUser { get; set; }
        /// <summary>
        /// Sets the ResetUser associated with this ResetData with options.
        /// </summary>
        void SetResetUser(IResetUser value, SetOptions options);
        /// <summary>
        /// Gets or sets the User associated with this ResetData.
        /// </summary>
        IUser User { get; set; }
        /// <summary>
        /// Sets the User associated with this ResetData with options.
        /// </summary>
        void SetUser(IUser value, SetOptions options);
    }
}
