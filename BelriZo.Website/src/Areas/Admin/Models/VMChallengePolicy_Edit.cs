/*
 * Edit form model for a challenge policy. The title is required, and the three counts are checked
 * with DataAnnotations so that each must be at least 1. The lists and dictionary carry the
 * questions and policies the form works with.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Localization = BelriZo.Localization;
using BelriZo.Business;

namespace BelriZo.Website.Areas.Admin.Models
{
	public class VMChallengePolicy_Edit
	{
		public Guid Id { get; set; }

		[Required]
		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "Title")]
		public string Title { get; set; }

		/// <summary>
		/// Range rejects 0 and negative values; int.MaxValue is the only upper limit.
		/// </summary>
		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "MinQuestionsToEnroll")]
		[Required]
		[Range(1, int.MaxValue)]
		public int MinQuestionsToEnroll { get; set; }

		/// <summary>
		/// The property name differs from its resource key (MinAnswersToReset), so renaming one
		/// does not rename the other.
		/// </summary>
		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "MinAnswersToReset")]
		[Required]
		[Range(1, int.MaxValue)]
		public int MinCorrectToReset { get; set; }

		/// <summary>
		/// Has the same lower limit of 1 as the two counts above.
		/// </summary>
		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "LockoutMaxAttempts")]
		[Range(1, int.MaxValue)]
		[Required]
		public int MaxAttempts { get; set; }

		/// <summary>
		/// Labelled with the AllowResets resource, not a key named after the property.
		/// </summary>
		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "AllowResets")]
		public bool Enabled { get; set; }
		
		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "EmailAuth")]
		public bool EmailRequired { get; set; }

		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "TwoFactorAuth")]
		public bool TwoFactorRequired { get; set; }

		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "OneAtATimeQuestions")]
		public bool OneAtATime { get; set; }

		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "PasswordResetAlertAdmins")]
		public bool AlertAdmins { get; set; }

		/// <summary>
		/// Challenges and AvailableChallenges are both lists of Question objects.
		/// </summary>
		public IList<Question> Challenges { get; set; }

		public IList<Question> AvailableChallenges { get; set; }

		/// <summary>
		/// Maps each string key to a bool; no validation attribute applies to it.
		/// </summary>
		public IDictionary<string, bool> Policies { get; set; }
	}
}
