/*
 * Challenge record linking one question to one challenge policy; each link can be set through its
 * property or through a Set method that also takes SetOptions.
 */
using SelviTia.Support;
using System;

namespace BelriZo.Business.Data
{
    public interface IChallenge : IModellerRecordBase
    {
        Guid Id { get; set; }
        DateTimeOffset? RecordCreatedAt { get; set; }
        DateTimeOffset? RecordModifiedAt { get; set; }
        int RecordVersion { get; set; }

        IChallengePolicy ChallengePolicy { get; set; }

        IQuestion Question { get; set; }
        void SetChallengePolicy(IChallengePolicy value, SetOptions options);
        void SetQuestion(IQuestion value, SetOptions options);
    }
}
