/*
 * Expected answer record for one question, with the answer as bytes in AnswerText, a separate
 * string property PlainTextAnswer, an IsAnswered flag, and links to answer media and reset data.
 */
using SelviTia.Support;
using System;

namespace BelriZo.Business.Data
{
    public interface IExpectedAnswer : IModellerRecordBase
    {
        Guid Id { get; set; }
        DateTimeOffset? RecordCreatedAt { get; set; }
        DateTimeOffset? RecordModifiedAt { get; set; }
        int RecordVersion { get; set; }

        byte[] AnswerText { get; set; }
        bool IsAnswered { get; set; }

        IAnswerMedia AnswerMedia { get; set; }
        IQuestion Question { get; set; }
        IResetData ResetData { get; set; }
        /// <summary>
        /// Each of the three links also has a Set method taking SetOptions.
        /// </summary>
        void SetAnswerMedia(IAnswerMedia value, SetOptions options);
        void SetQuestion(IQuestion value, SetOptions options);
        void SetResetData(IResetData value, SetOptions options);
        string PlainTextAnswer { get; set; }
    }
}
