/*
 * Challenge policy record that lists its challenges and the user policies attached to it. It
 * carries the numeric limits MaxAttempts, MinToEnroll and MustAnswerAtLeast, plus flags for email,
 * two-factor, one-at-a-time, admin alerts and disabling.
 */
using SelviTia.Support;
using SelviTia.Support.Wpf;
using System;

namespace BelriZo.Business.Data
{
    public interface IChallengePolicy : IModellerRecordBase, IAuditNamed
    {
        Guid Id { get; set; }
        DateTimeOffset? RecordCreatedAt { get; set; }
        DateTimeOffset? RecordModifiedAt { get; set; }
        int RecordVersion { get; set; }

        bool AlertAdmins { get; set; }
        bool Disabled { get; set; }
        bool EmailRequired { get; set; }
        int MaxAttempts { get; set; }
        int MinToEnroll { get; set; }
        int MustAnswerAtLeast { get; set; }
        bool OneAtATime { get; set; }
        string Title { get; set; }
        bool TwoFactorRequired { get; set; }

        IObservableList<IChallenge> Challenges { get; }

        IObservableList<IUserPolicy> UserPolicies { get; }
    }
}
