using BelriZo.Business.Templates;
using BeltaTor.Model;
using BeltaTor.Mvc;
using BeltaTor.Mvc.Security;
using Pleasant.Templating;
using Pleasant.EnvironmentInfo;

namespace BelriZo.Website
{
    /// <summary>
    /// Lockout notifications sent through the secure email template processor; the notification
    /// info and template types remain open.
    /// </summary>
    public class SecureLockoutNotificationService<TDrop, TTemplateData> :
        LockoutNotificationService<TDrop, TTemplateData>
    where TDrop : LockoutNotificationInfo, new()
    where TTemplateData: SimpleTemplateData<TDrop>
    {
        #region Constructor 

        /// <summary>
        /// Takes the secure email template processor specifically, rather than any template
        /// processor.
        /// </summary>
        public SecureLockoutNotificationService(SecureEmailTemplateProcesssor emailTemplateProcessor, IPrimaryAssemblyProvider primaryAssemblyProvider, string loggerName = null) : base(emailTemplateProcessor, primaryAssemblyProvider, loggerName)
        {
        }

        #endregion
    }
}
