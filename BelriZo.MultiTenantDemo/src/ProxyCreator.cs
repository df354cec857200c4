/*
 * Gets a Fiddler proxy endpoint for a host, reusing the ports in the host's tenant record or
 * allocating and saving new ones. A known host keeps its recorded proxy port; if its record has no
 * SSH port, one is allocated and the record is updated. An unknown host gets a fresh pair of ports
 * on each attempt, for up to 100 attempts, and its record is created only after an endpoint
 * exists. A -1 from the allocator ends the call with a null proxy.
 */
using Fiddler;
using System;
using System.IO;
using BelriZo.MultiTenantDemo.Data;

namespace BelriZo.MultiTenantDemo
{
    public class ProxyCreator : IProxyCreator
    {
        /// <summary>
        /// Upper bound on endpoint attempts for a new host in CreateNew.
        /// </summary>
        private const int Retries = 100;

        private readonly ICreateProxyEndpointWrapper _createProxyEndpointWrapper;
        private readonly IPortAllocator _portAllocator;
        private readonly IMultiTenantBusinessLayer _multiTenantBusinessLayer;

        public ProxyCreator(ICreateProxyEndpointWrapper createProxyEndpointWrapper, IPortAllocator portAllocator, IMultiTenantBusinessLayer multiTenantBusinessLayer)
        {
            _createProxyEndpointWrapper = createProxyEndpointWrapper;
            _portAllocator = portAllocator;
            _multiTenantBusinessLayer = multiTenantBusinessLayer;
        }

        public Fiddler.Proxy Create(string host, out int sshPort)
        {
            // The SSH port stays -1 when allocation fails and null is returned.
            sshPort = -1;

            var existingInfo = _multiTenantBusinessLayer.ReadMultiTenantInfo(host);
            if (existingInfo != null)
            {
                if (existingInfo.SshPort.HasValue)
                {
                    sshPort = existingInfo.SshPort.Value;
                }
                else
                {
                    // The configured system did not have a SSH port, lets generate and save one.
                    sshPort = _portAllocator.GetAvailablePort();
                    if (sshPort == -1)
                        return null;
                    existingInfo.SshPort = sshPort;
                    UpdateDatabaseEntry(existingInfo);
                }

                // A known host gets one attempt with no retry, and a record with no proxy port
                // passes 0.
                return this.CreateProxy(existingInfo.Port ?? 0);
            }

            return this.CreateNew(host, out sshPort);
        }

        private Fiddler.Proxy CreateNew(string host, out int sshPort)
        {
            sshPort = -1;
            for (var i = 0; i < Retries; ++i)
            {
                // Each attempt allocates both ports anew, e.g. a first attempt getting 5000 and
                // 5001 that yields no endpoint leads to a second attempt with two new ports.
                var port = this._portAllocator.GetAvailablePort();
                sshPort = this._portAllocator.GetAvailablePort();
                // A -1 for either port stops every remaining attempt at once.
                if (port == -1 || sshPort == -1)
                    return null;
                var proxy = this.CreateProxy(port);
                if (proxy != null)
                {
                    // The record is written only after an endpoint exists, so failed attempts
                    // leave no records behind.
                    CreateDatabaseEntry(host, port, sshPort);
                    return proxy;
                }
            }
            return null;
        }

        private Fiddler.Proxy CreateProxy(int port)
        {
            return this._createProxyEndpointWrapper.CreateProxyEndpoint(port);
        }

        private void CreateDatabaseEntry(string host, int port, int sshPort)
        {
            // The database name is the file-name part of the path derived from the host, e.g.
            // "data/t1.db" becomes "t1.db"; Created is local time with its offset.
            var info = new MultiTenantInfo
            {
                Port = port,
                Host = host,
                SshPort = sshPort,
                DatabaseName = Path.GetFileName(DatabaseEngineService.PathFromHost(host)),
                Created = DateTimeOffset.Now
            };
            _multiTenantBusinessLayer.CreateMultiTenantInfo(info);
        }

        private void UpdateDatabaseEntry(MultiTenantInfo info)
        {
            _multiTenantBusinessLayer.UpdateMultiTenantInfo(info);
        }
    }
}
