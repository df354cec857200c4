/*
 * Exposes read-only registration and trial state, raising property change notifications for
 * observers.
 */
using System;
using System.ComponentModel;

namespace Pleasant.Registration
{
	public interface IRegistrationInfo : INotifyPropertyChanged
	{
		bool IsRegistered { get; }
		bool IsTrialOrRegistered { get; }
		bool IsTrial { get; }
		DateTimeOffset? TrialExpiryDate { get; }
	}
}
