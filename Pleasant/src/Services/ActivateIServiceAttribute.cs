using System;

namespace Pleasant.Services
{
    /// <summary>
    /// Marks an IService class for WcfServiceHost: the host creates and initializes one instance when it starts and
    /// serves the class over WCF.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ActivateIServiceAttribute : Attribute
    {
    }
}
