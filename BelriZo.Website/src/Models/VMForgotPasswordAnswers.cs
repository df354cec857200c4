/*
 * Holds a user's security questions and answers for the forgot-password flow, plus whether
 * two-factor is required, the chosen provider and the available options.
 */
using System.Collections.Generic;
using BelriZo.Business;

namespace BelriZo.Website.Models
{
    public class VMForgotPasswordAnswers
    {
        public IList<Question> Questions { get; set; }

        public Dictionary<string, string> Answers { get; set; }

        public string User { get; set; }

        public bool TwoFactorRequired { get; set; }

        public string TwoFactorProvider { get; set; }

        public IEnumerable<string> TwoFactorOptions { get; set; }
    }
}
