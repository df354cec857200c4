using BelriZo.Business.Templates;
using BeltaTor.Model;
using BeltaTor.Mvc;
using BeltaTor.Mvc.Security;
using Pleasant.Templating;

namespace BelriZo.Website
{
    /// <summary>
    /// Lockout notifications fixed to IUser, IUserPolicy and the MVC operation context; only the
    /// notification info and template types remain open.
    /// </summary>
    public class SecureLockoutNotificationService<TDropAdmin, TTemplateDataAdmin, TDropUser, TTemplateDataUser> :
        LockoutNotificationService<IUser, IUserPolicy, IIdentityMvcOperationContext, TDropAdmin, TTemplateDataAdmin, TDropUser, TTemplateDataUser>
    where TDropAdmin : LockoutNotificationInfo<IUser, IIdentityMvcOperationContext>, new()
    where TTemplateDataAdmin: SimpleTemplateData<TDropAdmin>
    where TDropUser : LockoutNotificationInfo<IUser, IIdentityMvcOperationContext>, new()
    where TTemplateDataUser: SimpleTemplateData<TDropUser>
    {
        #region Constructor 

        /// <summary>
        /// Takes the secure email template processor specifically, rather than any template
        /// processor.
        /// </summary>
        public SecureLockoutNotificationService(SecureEmailTemplateProcesssor emailTemplateProcessor, string loggerName = null) : base(emailTemplateProcessor, loggerName)
        {
        }

        #endregion
    }
}
