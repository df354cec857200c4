namespace BeltaTor.Mvc.Security
{
	using Pleasant.Templating;

	/// <summary>
	/// Password reset error template data
	/// </summary>
	public class PasswordResetErrorTemplateData : SimpleTemplateData<PasswordResetErrorInfo>
	{
		/// <summary>
		/// Gets the template data name.
		/// </summary>
		public override string Name
		{
			get { return "Password Reset Error"; }
		}

		/// <summary>
		/// Gets the template data description.
		/// </summary>
		public override string Description
		{
			get { return "User password reset validation error information"; }
		}

		/// <summary>
		/// Gets default content for the specified part.
		/// </summary>
		/// <param name="contentPart"></param>
		/// <returns></returns>
		/// <remarks>The original content is captured on initial build.</remarks>
		public override string DefaultContent(ITemplatePart contentPart)
		{
			// The recipient is the account's own email, so the error explains to the user why no
			// reset link was sent.
			if (contentPart is EmailToListContentPart)
			{
				return "{{Email}}";
			}
			else if (contentPart is SubjectContentPart)
			{
				// Only DisplayName, Email and ErrorMessage exist on the drop; placeholders naming
				// other fields have nothing to bind to.
				return "{{DisplayName}} Password Reset Error";
			}
			else if (contentPart is EmailTextBodyContentPart)
			{
				// The text body uses bare \n line breaks, unlike the \r\n used in the lockout
				// template.
				return
"A password reset has been requested for your account.\nHowever, it is currently not possible for a password reset to be performed for your account:\n\n{{ErrorMessage}}\n";
			}
			else if (contentPart is EmailHtmlBodyContentPart)
			{
				return
"<p>\nA password reset has been requested for your account.<br/>\nHowever, it is currently not possible for a password reset to be performed for your account:\n</p>\n<p>\n{{ErrorMessage}}\n</p>\n";
			}
			// default or unknown content
			return null;
		}
	}
}
