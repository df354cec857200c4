/*
 * Runs as a Windows service that finds service hosts in the subfolders of a configured folder and
 * starts each one in its own AppDomain. OnStart reads each subfolder's descriptor file for a
 * config file, an assembly name and one or more type names, then passes them to
 * CreateAndStartHost. Every started host is kept in _Hosts, and StopAllHosts stops them and
 * empties the list on OnStop or on a repeated start.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceProcess;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Xml;
using Pleasant.Services;

namespace PleasantServiceHost {
    public class PleasantServiceHost : ServiceBase {

        /// <summary>
        /// Holds only the hosts whose Start returned; StopAllHosts clears it.
        /// </summary>
        private readonly List<IServiceHost> _Hosts = new List<IServiceHost>();

        private System.ComponentModel.IContainer components;

        private static Pleasant.Logging.ILog log = Pleasant.Logging.LogManager.GetCurrentClassLogger();

        protected override void Dispose( bool disposing ) {
            if ( disposing && ( components != null ) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.ServiceName = "Pleasant Service Host";
        }

        public PleasantServiceHost() {
            InitializeComponent();

        }

        /// <summary>
        /// Runs the same startup as the service controller does, without arguments, so callers can
        /// host services outside the controller.
        /// </summary>
        public void Start() {
            OnStart( null );
        }

        protected override void OnStart(string[] args) {
            // Stops hosts from an earlier start so that a second start does not leave old hosts
            // running beside the new ones.
            if (_Hosts.Count != 0) {
                StopAllHosts();
            }

            string serviceFolder = ConfigurationManager.AppSettings["serviceFolder"];
            if (serviceFolder == null) {
                throw new Exception("Provided serviceFolder value cannot be null");
            }

            // A relative setting such as "Services" is taken under the application folder.
            if (!Path.IsPathRooted(serviceFolder)) {
                serviceFolder = Path.Combine(Pleasant.Core.CorePath.GetApplicationFolder(), serviceFolder);
            }
        
            // With no folder, OnStart logs and returns without throwing, so the service keeps
            // running with no hosts.
            if (!Directory.Exists(serviceFolder)) {
                log.Error("Services folder does not exist: " + serviceFolder);
                return;
            }

            log.Info("Searching for services in folder: " + serviceFolder);

            var folders = Directory.GetDirectories( serviceFolder );
            foreach (var serviceFolderChild in folders ) {
                log.Debug("Looking for service config file in folder: " + serviceFolderChild );
                
                // Descriptors are tried in the order PleasantServiceHost.xml,
                // _PleasantServiceHost.xml, ServiceConfig.txt, and only the first one found is
                // used.
                string configFilePath = Path.Combine(serviceFolderChild, "PleasantServiceHost.xml");
                if ( !File.Exists( configFilePath ) ) {
                    configFilePath = Path.Combine(serviceFolderChild, "_PleasantServiceHost.xml");
                }
               
                if ( File.Exists( configFilePath ) ) {
                    log.Info("Using service configuration: " + configFilePath);

                    var doc = new XmlDocument();
                    doc.Load(configFilePath);

                    // Config is optional, and null leaves the new domain on its default
                    // configuration, but Assembly must exist or the InnerText read throws.
                    var configFileXmlNode = doc.SelectSingleNode( "/Service/Config" );
                    string configFilePath2 = configFileXmlNode == null ? null : configFileXmlNode.InnerText;

                    string assemblyName = doc.SelectSingleNode( "/Service/Assembly" ).InnerText;

                    // Each ServiceHostClass element starts one host, and all of them share this
                    // folder's assembly and config, each in a separate domain.
                    var typeNames = doc.SelectNodes( "/Service/ServiceHosts/ServiceHostClass" );
                    foreach(XmlNode typeNameNode in typeNames) {
                        CreateAndStartHost( serviceFolderChild, configFilePath2, assemblyName, typeNameNode.InnerText );
                    }
                }
                else {
                    configFilePath = Path.Combine( serviceFolderChild, "ServiceConfig.txt" );
                    if (File.Exists(configFilePath)) {
                        log.Info("Using service configuration: " + configFilePath);

                        var fileLines = File.ReadAllLines( configFilePath );
                        // The text form must have exactly three lines: config path, assembly name,
                        // type name.
                        if (fileLines.Length != 3) {
                            throw new Exception("PleasantServiceHost.OnStart tried to read a ServiceConfig.txt file that did not have 3 lines.");
                        }

                        string configFilePath2 = fileLines[0];
                        string assemblyName = fileLines[1];
                        string typeName = fileLines[2];

                        CreateAndStartHost( serviceFolderChild, configFilePath2, assemblyName, typeName );
                    }

                }

            }

        }


        /// <summary>
        /// The domain's ApplicationBase is the service's folder, so the assembly is loaded from
        /// there, and a config file name is resolved relative to it.
        /// </summary>
        private void CreateAndStartHost(string serviceFolder, string configFile, string assemblyName, string typeName ) {
            var setup = new AppDomainSetup();
            setup.ApplicationBase = serviceFolder;
            if ( configFile != null ) {
                setup.ConfigurationFile = Path.Combine( setup.ApplicationBase, configFile );
            }

            var domain = AppDomain.CreateDomain(
                "Domain for Service: " + serviceFolder,
                null, setup
                );

            log.Debug("Attempting to start service host: " + typeName + ", " + assemblyName );
            try {
                // The object is created inside the new domain and cast through the interface, so
                // the type must implement IServiceHost. An exception is logged and rethrown, which
                // ends OnStart and skips any remaining folders.
                var host = ( IServiceHost )domain.CreateInstanceAndUnwrap( assemblyName, typeName );
                host.Start();
                _Hosts.Add(host);
            }
            catch (Exception ex) {
                log.Fatal("Error starting service host:" + Environment.NewLine + ex);
                throw ex;
            }
            log.Debug("Finished starting service host: " + typeName + ", " + assemblyName);
        }

        

        protected override void OnStop() {
            StopAllHosts();
        }

        /// <summary>
        /// Hosts are stopped in the order they started, and the list is cleared after the loop.
        /// </summary>
        protected void StopAllHosts() {

            foreach (var host in _Hosts) {
                host.Stop();
            }

            _Hosts.Clear();

        }

    }
}
