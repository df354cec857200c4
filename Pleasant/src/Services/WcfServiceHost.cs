using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;

namespace Pleasant.Services
{
    /// <summary>
    /// Service host (the service host program starts it in the service folder's domain) for the [ActivateIService]
    /// classes of the folder's assemblies: each is initialized once and served by a WCF ServiceHost at the domain's
    /// appSetting "BaseAddress"; its endpoints, bindings and behaviors come from the domain's system.serviceModel section.
    /// </summary>
    public class WcfServiceHost : MarshalByRefObject, IServiceHost
    {
        private readonly List<IService> _services = new List<IService>();
        private readonly List<ServiceHost> _hosts = new List<ServiceHost>();

        public void Start()
        {
            var baseAddress = new Uri(ConfigurationManager.AppSettings["BaseAddress"]);
            foreach (var type in ActivatedTypes())
            {
                var service = (IService)Activator.CreateInstance(type);
                service.Initialize();
                _services.Add(service);

                var host = new ServiceHost(type, baseAddress);
                host.Open();
                _hosts.Add(host);
            }
        }

        public void Stop()
        {
            foreach (var host in _hosts)
                host.Close();
            _hosts.Clear();
            foreach (var service in _services)
                service.ShutDown();
            _services.Clear();
        }

        /// <summary>
        /// The service host program keeps this object for as long as the service runs.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        private static IEnumerable<Type> ActivatedTypes()
        {
            foreach (var file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
            {
                Type[] types;
                try { types = Assembly.LoadFrom(file).GetTypes(); }
                catch (BadImageFormatException) { continue; }
                catch (FileLoadException) { continue; }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var type in types.Where(t => t.IsDefined(typeof(ActivateIServiceAttribute), false)))
                    yield return type;
            }
        }
    }
}
