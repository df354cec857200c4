using System.Web.Mvc;
using BeltaTor;
using BeltaTor.Mvc;
using BeltaTor.Mvc.Security;
using BeltaTor.Validation;
using BelriZo.Business.Templates;
using Microsoft.Owin.Security.DataProtection;
using Pleasant.Templating;

namespace BelriZo.Website
{
	/// <summary>
	/// E-mail address verification sent through the secure email template processor.
	/// </summary>
	public class SecureEmailVerificationService<TDrop, TTemplateData> : EmailVerificationService<TDrop, TTemplateData>
		where TDrop : EmailVerificationInfo, new()
		where TTemplateData : SimpleTemplateData<TDrop>
	{
		/// <summary>
		/// Requires the secure email template processor rather than any template processor, so
		/// verification mails go through it; all arguments pass unchanged to the base service.
		/// </summary>
		public SecureEmailVerificationService(IIdentityConfigurationSource configurationSource, IEmailValidation emailValidation, IDataProtector dataProtector, IIdentityMvcConfigurationSource mvcConfigurationSource, UrlHelper urlHelper, SecureEmailTemplateProcesssor emailTemplateProcessor)
			: base(configurationSource, emailValidation, dataProtector, mvcConfigurationSource, urlHelper, emailTemplateProcessor)
		{
		}
	}
}
