/*
 * Closes tenant proxies whose hosts have expired, on a daily schedule. Start creates a Quartz
 * scheduler and registers ExpiryJob with a cron trigger that fires every day at 02:00:00. When the
 * trigger fires, the job resolves an IExpiryPoller from the service locator and calls
 * CloseExpiredProxies. That method walks the ports in use, maps each port to its host, and closes
 * the proxy when the verifier reports the host as expired. Stop shuts the scheduler down, so it
 * must only be called after Start.
 */
using Pleasant.DependencyInjection;
using Pleasant.Logging;
using Quartz;
using Quartz.Impl;

namespace BelriZo.MultiTenantDemo
{
    public class ExpiryPoller : IExpiryPoller
    {
        private readonly IExpiryVerifier _expiryVerifier;
        private readonly IPortProxyScopeManager _portProxyScopeManager;
        /// <summary>
        /// Assigned only in Start; Stop dereferences it, so Stop before Start throws.
        /// </summary>
        private IScheduler _scheduler;
        public ExpiryPoller(IExpiryVerifier expiryVerifier, IPortProxyScopeManager portProxyScopeManager)
        {
            _expiryVerifier = expiryVerifier;
            _portProxyScopeManager = portProxyScopeManager;
        }

        public void Start()
        {
            // Blocks on each asynchronous Quartz call, so Start returns only once the job is
            // scheduled.
            ISchedulerFactory factory = new StdSchedulerFactory();
            _scheduler = factory.GetScheduler().GetAwaiter().GetResult();
            _scheduler.Start().GetAwaiter().GetResult();

            IJobDetail job = JobBuilder.Create<ExpiryJob>().WithIdentity("ExpiryJob", null).Build();

            // The Quartz cron fields run seconds, minutes, hours, day, month and weekday, so "0 0
            // 2 * * ?" fires daily at 02:00:00.
            ITrigger trigger = TriggerBuilder.Create()
                .WithIdentity("trigger").WithCronSchedule("0 0 2 * * ?").Build();

            _scheduler.ScheduleJob(job, trigger).GetAwaiter().GetResult();
        }

        public void Stop()
        {
            _scheduler.Shutdown().GetAwaiter().GetResult();
        }

        public void CloseExpiredProxies()
        {
            Log.DebugFormat("Checking for Expired Proxies at: {0}", System.DateTime.Now);
            // Each port is resolved to its host first, because expiry is decided per host and not
            // per port.
            var ports = _portProxyScopeManager.GetPortsInUse();
            foreach(int port in ports)
            {
                string host = _portProxyScopeManager.GetHost(port);
                if(_expiryVerifier.IsExpired(host))
                {
                    _portProxyScopeManager.CloseProxy(port);
                }
            }
        }

        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Quartz builds jobs through their parameterless constructor, so the job fetches the
        /// poller from the service locator instead of having it injected.
        /// </summary>
        private class ExpiryJob : IJob
        {
            public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
            {
                Service.Get<IExpiryPoller>().CloseExpiredProxies();
                return System.Threading.Tasks.Task.CompletedTask;
            }
        }
    }
}
