/*
 * Carries which registration change happened, such as Registered, Unregistered or
 * ApplicationLicenseExpired as raised by Registration, in a public field.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Pleasant.Registration
{
    public class RegistrationStatusChangedEventArgs:EventArgs
    {
        public RegistrationStatusChangedType StatusChangedType;

        public RegistrationStatusChangedEventArgs(RegistrationStatusChangedType statusChangedType)
        {
            StatusChangedType = statusChangedType;
        }
    }
}
