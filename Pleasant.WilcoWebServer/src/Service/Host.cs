using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Web.Hosting;
using BelriZo.WindowsService;
using Mono.Security.Interface;
using Pleasant.Services;

namespace Pleasant.WilcoWebServer.Service
{
    /// <summary>
    /// Service host that serves an ASP.NET site folder over HTTPS with the server's certificate. Its domain's appSettings
    /// give "address" (a host name, or * for every one), "port" and "siteFolder" (relative to the domain's application
    /// folder). The site runs in its own ASP.NET domain, which needs this assembly in the site's bin folder.
    /// </summary>
    public class Host : MarshalByRefObject, IServiceHost
    {
        private HttpListener _listener;
        private Thread _listenThread;
        private string _siteFolder;
        private ApplicationWorker _worker;
        private readonly object _workerLock = new object();

        public void Start()
        {
            var settings = ConfigurationManager.AppSettings;
            _siteFolder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, settings["siteFolder"]));

            _listener = MonoTlsProviderFactory.CreateHttpListener(Certificate());
            _listener.Prefixes.Add("https://" + settings["address"] + ":" + settings["port"] + "/");
            _listener.Start();

            _listenThread = new Thread(Listen) { IsBackground = true, Name = "WilcoWebServer" };
            _listenThread.Start(_listener);
        }

        /// <summary>
        /// The server's certificate (047's CertificateHandler), made at the first start on this machine. Hosts that
        /// start together take turns (a lock file), so that one makes it and the others find it.
        /// </summary>
        private static X509Certificate2 Certificate()
        {
            FileStream turn = null;
            for (var i = 0; turn == null && i < 600; i++)
            {
                try
                {
                    turn = new FileStream(Path.Combine(Path.GetTempPath(), "belrizo-certificate.lock"), FileMode.CreateNew,
                        FileAccess.Write, FileShare.None, 1, FileOptions.DeleteOnClose);
                }
                catch (IOException)
                {
                    Thread.Sleep(100);
                }
            }
            using (turn)
            {
                // Mono makes the machine's certificate store on first use; Windows has it from the start.
                using (var store = new X509Store(StoreName.My, StoreLocation.LocalMachine))
                    store.Open(OpenFlags.ReadWrite);
                if (!CertificateHandler.CertificateExists())
                    CertificateHandler.GenerateCertificate();
                return CertificateHandler.FetchCertificate();
            }
        }

        public void Stop()
        {
            if (_listener == null)
                return;

            _listener.Close();
            _listenThread.Join();
            _listener = null;

            var worker = _worker;
            _worker = null;
            if (worker != null)
            {
                try
                {
                    worker.Unload();
                }
                catch (AppDomainUnloadedException)
                {
                }
            }
        }

        /// <summary>
        /// The service host keeps this object for as long as the service runs.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        private void Listen(object state)
        {
            var listener = (HttpListener)state;
            try
            {
                while (true)
                    ThreadPool.QueueUserWorkItem(Serve, listener.GetContext());
            }
            catch (HttpListenerException)
            {
                // Stop closed the listener.
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Serve(object state)
        {
            Connection connection = null;
            try
            {
                // Mono hands on a request it has already answered and closed (411 to a POST without a body).
                connection = new Connection((HttpListenerContext)state);
                try
                {
                    GetWorker().ProcessRequest(connection);
                }
                catch (AppDomainUnloadedException)
                {
                    // ASP.NET unloads the site's domain when its files change; the next request starts a new one.
                    _worker = null;
                    GetWorker().ProcessRequest(connection);
                }
            }
            catch (Exception)
            {
                connection?.Fail();
            }
        }

        private ApplicationWorker GetWorker()
        {
            lock (_workerLock)
            {
                if (_worker == null)
                    _worker = (ApplicationWorker)ApplicationHost.CreateApplicationHost(typeof(ApplicationWorker), "/", _siteFolder);
                return _worker;
            }
        }
    }
}
