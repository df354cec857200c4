/*
 * Holds security questions, answers keyed by string, the MinToEnroll count and flags for policy,
 * email and two-factor state.
 */
using System.Collections.Generic;
using BelriZo.Business;

namespace BelriZo.Website.Models
{
    public class VMAnswers
    {
        public IList<Question> Questions { get; set; }
        public Dictionary<string, string> Answers { get; set; }
        public int MinToEnroll { get; set; }
        public bool PolicyDisabled { get; set; }
        public bool EmailSet { get; set; }
        public bool TwoFactorSet { get; set; }
    }
}
