using BelriZo.Business.Data;
using BelriZo.Business.Templates;

namespace BelriZo.Business.SelfServePasswordReset.Emails {
    /// <summary>
    /// Sends the reset notice for a user. Per the summary, Send does nothing for a user with no
    /// StoredPassword, so a call with no effect is not an error.
    /// </summary>
    public interface IPasswordResetEmailService {

        /// <summary>
        /// This method sends an email to the supplied user provided that the user has a matching StoredPassword in the database (for their userId); All other updates are empty calls,
        /// because sending the email to a user who does not have a StoredPassword in the database is a mistake.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="user"></param>
        void Send(BelriZoDataContext dataContext, IUser user);

        /// <summary>
        /// For the given user, this function gets the base email message data via the singleton's function and substitutes the
        /// TO variable for their username.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="user"></param>
        /// <returns></returns>
        PasswordResetMessageData GetBaseEmailMessage(BelriZoDataContext dataContext, IUser user);
    }
}
