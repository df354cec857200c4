/*
 * Holds a process-wide IRegistrationInfo that derived classes assign to _Singleton; reading
 * Singleton before that throws InvalidOperationException.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Pleasant.Registration
{
    public abstract class RegistrationInfo
    {
        public static IRegistrationInfo Singleton
        {
            get
            {
                if (_Singleton == null)
                    throw new InvalidOperationException("RegistrationInfo has not been initialized.");
                return _Singleton;
            }
        }

        protected static IRegistrationInfo _Singleton;
    }
}
