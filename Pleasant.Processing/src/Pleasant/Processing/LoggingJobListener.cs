/*
 * Quartz job listener that writes one log line for each job event: vetoed, about to run, or
 * finished. Each line names the job by its key name and the chain by the ChainName context
 * extension. A job that throws is logged as an error together with its inner exception. Each
 * override then hands over to the JobListenerSupport base method.
 */
using Pleasant.Logging;
using System.Threading;
using System.Threading.Tasks;
using Quartz;
using Quartz.Listener;

namespace Pleasant.Processing
{
    public class LoggingJobListener : JobListenerSupport
    {
        private static readonly ILog _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Quartz identifies listeners by this name, and every instance of this class reports the
        /// same one.
        /// </summary>
        public override string Name
        {
            get { return this.GetType().FullName; }
        }

        public override Task JobExecutionVetoed(IJobExecutionContext context, CancellationToken cancellationToken = default)
        {
            string chainName = context.ChainName();
            string jobName = context.JobDetail.Key.Name;
            string message = string.Format("Job '{0}' in chain '{1}': execution was vetoed.", 
                jobName, 
                chainName);

            _logger.Info(message);

            return base.JobExecutionVetoed(context, cancellationToken);
        }

        public override Task JobToBeExecuted(IJobExecutionContext context, CancellationToken cancellationToken = default)
        {
            string chainName = context.ChainName();
            string jobName = context.JobDetail.Key.Name;
            string message = string.Format("Job '{0}' in chain '{1}': execution is starting.", 
                jobName,
                chainName);

            _logger.Info(message);
            
            return base.JobToBeExecuted(context, cancellationToken);
        }

        public override Task JobWasExecuted(IJobExecutionContext context, JobExecutionException jobException, CancellationToken cancellationToken = default)
        {
            string chainName = context.ChainName();
            string jobName = context.JobDetail.Key.Name;

            if (jobException != null)
            {
                // The logged exception is the wrapped inner one. For example, QuartzProcessorJob
                // wraps its failure in JobExecutionException, so that original exception is what
                // gets logged. The message text comes from the wrapper.
                System.Exception exception = jobException.InnerException;
                string errorMessage = jobException.Message;
                string message = string.Format("Job '{0}' in chain '{1}' raised exception: {2}", 
                                               jobName, chainName,
                                               errorMessage);

                _logger.Error(message, exception);
            }
            else
            {
                string message = string.Format("Job '{0}' in chain '{1}': execution is complete.", 
                    jobName,
                    chainName);
                _logger.Info(message);
            }

            return base.JobWasExecuted(context, jobException, cancellationToken);
        }
    }
}
