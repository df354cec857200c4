/*
 * One row of the challenge policy grid. FromPolicy fills the identity, an enabled Yes/No text and
 * a comma-joined policy list from a ChallengePolicy. The three counts are not set there and must
 * come from elsewhere.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Localization = BelriZo.Localization;
using BelriZo.Business;

namespace BelriZo.Website.Areas.Admin.Models
{
	public class VMChallengePolicy_GridEntry
	{
		public Guid Id { get; set; }

		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "ChallengePolicyTitle")]
		public string Title { get; set; }

		/// <summary>
		/// A localized Yes/No string rather than a bool, so the grid shows text directly.
		/// </summary>
		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "ChallengePolicyEnabled")]
		public string Enabled { get; set; }

		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "ChallengePolicyEnrolled")]
		public int EnrolledUsers { get; set; }

		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "ChallengePolicyUnenrolled")]
		public int UnenrolledUsers { get; set; }

		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "ChallengePolicyQuestions")]
		public int QuestionCount { get; set; }

		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "ChallengePolicyAffectedUserPolicies")]
		public string Policies { get; set; }

		/// <summary>
		/// Sets Id, Title, Enabled and Policies only; EnrolledUsers, UnenrolledUsers and
		/// QuestionCount keep their current values.
		/// </summary>
		public void FromPolicy(ChallengePolicy policy)
		{
			Id = policy.Id;
			Title = policy.Title;
			// Inverts the flag: a policy with Disabled true shows No.
			Enabled = policy.Disabled ? Localization.BelriZo_Website_Resources.No : Localization.BelriZo_Website_Resources.Yes;
			// For example, policies A and B give "A, B"; an empty collection gives an empty
			// string.
			Policies = String.Join(", ", policy.Policies);
		}
	}
}
