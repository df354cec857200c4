/*
 * Shows a modal registration-key dialog and passes its outcome back to the caller. The static
 * Register builds the dialog and blocks on ShowDialog. The Register button's call to the
 * registration manager writes the user info, expiry and feature list into private fields; Register
 * then copies them out and returns the last stored result. After a failed key the Register button
 * leaves the dialog open so the user can try again, and the Later button closes it with
 * NotRegistered.
 */
namespace Pleasant.Security.Wpf
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
    using System.Collections.Generic;
    using Pleasant.Registration;

	public partial class DialogRegister : Window
	{
		#region Constructors

		protected DialogRegister()
		{
			InitializeComponent();
            // Lets bindings in the window's markup resolve against this dialog's own properties,
            // such as Message and AllowRegisterLater.
            DataContext = this;
		}

        protected DialogRegister(Registration registrationManager, bool allowRegisterLater, string message, string storeUrl)
			: this()
		{
            RegistrationManager = registrationManager;
            AllowRegisterLater = allowRegisterLater;
            Message = message;
            StoreUrl = storeUrl;
		}
		#endregion  //Constructors

        #region Properties

        public bool AllowRegisterLater { get; set; }
        public Registration RegistrationManager { get; set; }
        public string Message { get; set; }
        public string StoreUrl { get; set; }

        #endregion        

        #region Statics

        public static RegistrationResult Register(Registration regManager, bool allowRegisterLater, out string userInfo, out DateTimeOffset? regExpiry, out IList<string> registeredFeatures, string message, string storeUrl)
		{
            var dialog = new DialogRegister(regManager, allowRegisterLater, message, storeUrl);

            // Blocks until a button handler calls Close or the user closes the window. If no
            // button was pressed, RegistrationResult holds the enum's default value and the out
            // fields are still null.
            dialog.ShowDialog();
            userInfo = dialog._UserInfo;
            regExpiry = dialog._RegExpiry;
            registeredFeatures = dialog._RegisteredFeatures;
            return dialog.RegistrationResult;
        }
        private DateTimeOffset? _RegExpiry;
        private string _UserInfo;
        private IList<string> _RegisteredFeatures;

		private RegistrationResult RegistrationResult { get; set; }

		#endregion  //Statics

		#region Methods

		private void btnRegister_Click(object sender, RoutedEventArgs e)
		{
			var key = tboxRegKey.Text;
            // Each attempt overwrites the result and all three out fields, so after several tries
            // the caller sees only the last attempt.
            RegistrationResult = RegistrationManager.Register(key, out _UserInfo, out _RegExpiry, out _RegisteredFeatures);

            switch (RegistrationResult)
			{
                case RegistrationResult.Registered:
                    MessageBox.Show("Successfully registered to:\n" + _UserInfo);
					break;
                case RegistrationResult.InvalidKey:
                    MessageBox.Show("I'm sorry, registration has failed.  Please check your registration key.");
					break;
				case RegistrationResult.RegistrationKeyExpired:
                    MessageBox.Show("I'm sorry, registration has failed.  The registration key has expired.");
					break;
                case RegistrationResult.RegistrationExpired:
                    MessageBox.Show("I'm sorry, registration has failed.  Your registration period has expired.");
					break;
				default:
                    // Any result not listed above, NotRegistered among them, throws out of the
                    // click handler instead of showing a message.
                    throw new Exception("Unhandled registration result: " + RegistrationResult);
			}

            if (RegistrationResult == RegistrationResult.Registered)
				Close();
		}
        
		private void btnLater_Click(object sender, RoutedEventArgs e)
		{
			// Later is visible only when AllowRegisterLater is true, and reports NotRegistered to
			// the caller.
			RegistrationResult = RegistrationResult.NotRegistered;
			Close();
		}

		#endregion
	}
}
