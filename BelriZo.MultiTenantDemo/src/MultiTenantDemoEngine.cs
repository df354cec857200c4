/*
 * Prepares a tenant's database on each web request and reports whether the tenant's demo is still
 * valid. Start makes sure the current host has an engine for IAccessRow, and starts one unless the
 * live proxy is already running. It then records when the host was last seen. Once more than 500
 * hosts are tracked, the least recently seen hosts are unregistered by switching the ambient host
 * to each of them in turn. The result is true for test domains or for hosts whose database file
 * was created within the last month.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelriZo.Business.Data;
using BelriZo.MultiTenantDemo.Data;
using BelriZo.Proxy;
using BelriZo.Proxy.MultiTenantDemo;
using BelriZo.Proxy.Startup;
using MelveTec;
using Pleasant.Context;
using Pleasant.DependencyInjection;

namespace BelriZo.MultiTenantDemo
{
    public class MultiTenantDemoEngine
    {
        public const string DemoHost = "passworddemo.example";
        /// <summary>
        /// Last request time per tenant key, used to pick the hosts whose engines are unregistered
        /// once 500 are tracked.
        /// </summary>
        private readonly IDictionary<string, DateTimeOffset> _lastHit = new Dictionary<string, DateTimeOffset>();
        public const int PairingCodeLength = 8;
        private readonly IKeySource _keySource;
        private readonly IDatabaseEngineRegistry _databaseEngineRegistry;

        public MultiTenantDemoEngine(IKeySource keySource, IDatabaseEngineRegistry databaseEngineRegistry)
        {
            _keySource = keySource;
            _databaseEngineRegistry = databaseEngineRegistry;
        }

        public bool Start()
        {
            string key = _keySource.Key;

            // The registry is scoped to the current host, so this checks only the current tenant's
            // engines.
            if(!_databaseEngineRegistry.HasEngineFor<IAccessRow>())
            {
                IDatabaseEngineService databaseEngineService = Service.Get<IDatabaseEngineService>();
                IProxyConfiguration configuration = new ProxyConfiguration();
                // A fresh configuration is checked first. Only when it is not Stopped is the live
                // host's configuration consulted, and a Running proxy makes Start return false
                // without starting an engine.
                if(configuration.HttpStatus != ProxyStatus.Stopped)
                {
                    configuration = Service.Get<IProxyServerHost>().ProxyServices.ProxyConfiguration;
                    if(configuration.HttpStatus == ProxyStatus.Running)
                    {
                        return false;
                    }
                }
                databaseEngineService.Start(key);
            }

            _lastHit[key] = DateTimeOffset.Now;
            // Example: with 501 entries, sorting newest first and skipping 500 leaves the single
            // oldest host, which is removed and unregistered.
            if(_lastHit.Count > 500)
            {
                _lastHit.OrderByDescending(p => p.Value).Skip(500).ToList().ForEach(p =>
                {
                    _lastHit.Remove(p.Key);
                    // The registry is the ambient host's: the dropped tenant's engine is unregistered as that host.
                    var ambientContext = Service.Get<IAmbientContext>();
                    ambientContext["Host"] = p.Key;
                    _databaseEngineRegistry.Unregister(_databaseEngineRegistry.DefaultEngine);
                    // Restores the current request's host so later code, and the next loop pass,
                    // resolve the right registry.
                    ambientContext["Host"] = key;
                });
            }
            // File.GetCreationTime returns a far-past time for a missing file, so a host without a
            // database file that is not a test domain yields false.
            return MultiTenantBusinessLayer.TestDomains.Contains(key) || File.GetCreationTime(DatabaseEngineService.PathFromHost(key)) > DateTime.Now.AddMonths(-1);
        }
    }
}
