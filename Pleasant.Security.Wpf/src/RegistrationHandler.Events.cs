/*
 * Raises RegistrationHandler's status and property-change notifications. A status change announces
 * all four registration property names, because IsTrial and IsTrialOrRegistered are computed and
 * have no setter of their own to raise them.
 */
namespace Pleasant.Security.Wpf
{
	using System;
	using System.ComponentModel;

    public partial class RegistrationHandler
	{
		#region Events

		public event EventHandler StatusChanged;
		protected void OnStatusChanged()
		{
			if (StatusChanged != null)
				StatusChanged(this, new EventArgs());

			OnPropertyChanged(IsRegisteredProperty);
			OnPropertyChanged(IsTrialProperty);
			OnPropertyChanged(IsTrialOrRegisteredProperty);
			OnPropertyChanged(UserInfoProperty);
		}
		protected void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); 
		}

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion
    }
}
