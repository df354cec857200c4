using System;
using BeltaTor.Model;

namespace BeltaTor.Mvc.Security
{
	/// <summary>
	/// Drop for password reset error data
	/// </summary>
	public class PasswordResetErrorInfo
	{
		/// <summary>
		/// Gets the display name.
		/// </summary>
		public string DisplayName { get; set; }
		/// <summary>
		/// Gets the email.
		/// </summary>
		public string Email { get; private set; }
		/// <summary>
		/// Gets the error message.
		/// </summary>
		public string ErrorMessage { get; private set; }

		/// <summary>
		/// Loads data into the drop.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <exception cref="System.ArgumentNullException">user</exception>
		protected virtual void LoadCustomData(IUser user)
		{
			if (user == null)
			{
				throw new ArgumentNullException("user");
			}
			// A blank or whitespace display name falls back to the user name, so the subject line
			// never starts with an empty name.
			this.DisplayName = string.IsNullOrWhiteSpace(user.DisplayName) ? user.UserName : user.DisplayName;
		}

		/// <summary>
		/// Create a new, fully initialized instance.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="user"></param>
		/// <param name="message"></param>
		/// <returns></returns>
		public static T CreateDrop<T>(IUser user, string message) where T : PasswordResetErrorInfo, new()
		{
			// Email and message are set before LoadCustomData so an override can read them. The
			// user is dereferenced here first, so a null user throws NullReferenceException rather
			// than the ArgumentNullException in LoadCustomData.
			T notificationInfo = new T()
			{
				Email = user.Email,
				ErrorMessage = message
			};
			notificationInfo.LoadCustomData(user);
			return notificationInfo;
		}
	}

}
