/*
 * Maps ChallengePolicy as a lazily loaded ActiveRecord entity over ChallengePolicyBase.
 */
using System;
using Castle.ActiveRecord;

namespace BelriZo.Business.Data
{
    [ActiveRecord(Lazy = true)]
    public class ChallengePolicy : ChallengePolicyBase
    {
    }
}
