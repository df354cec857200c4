using Autofac.Integration.Mvc;
using Pleasant.Autofac.Mvc;
using WebActivatorEx;

[assembly: PreApplicationStartMethod(typeof(AutofacMvcStart), "Initialize")]

namespace Pleasant.Autofac.Mvc
{
    /// <summary>
    /// WebActivatorEx calls Initialize through the assembly attribute before application start, so
    /// container setup happens before any request is served.
    /// </summary>
    public static class AutofacMvcStart
    {
        internal static void Initialize()
        {
            PleasantAutofacMvc.Initialize();
        }
    }
}
