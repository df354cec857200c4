/*
 * Edit view model for a scheduled trigger, adding a required cron expression to the shared trigger
 * base. Both constructors register the CronExpression map. The parameterless one passes null
 * dependencies to the base and is marked obsolete.
 */
using System;
using Pleasant.Web.Mvc.ViewModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Pleasant.Processing.Mvc.Models
{
    public class VMScheduledTrigger : VMTriggerBase<VMScheduledTrigger, IScheduledTrigger>
    {
        private ModelMap CronExpressionMap;

        public VMScheduledTrigger(ProcessorViewModelFactory processorViewModelFactory,
            IProcessingRepository processingRepository)
            : base(processorViewModelFactory, processingRepository)
        {
            CronExpressionMap = ModelMap(m => m.CronExpression);
        }

        [Obsolete("Contstruction of VMScheduledTrigger must be done via Dependency Injection")]
        public VMScheduledTrigger()
            : base(null, null)
        {
            CronExpressionMap = ModelMap(m => m.CronExpression);
        }

        /// <summary>
        /// UIHint asks MVC to render this field with the CronString editor template.
        /// </summary>
        [Required, UIHint("CronString"), DisplayName("Cron Expression")]
        public string CronExpression { get; set; }
    }
}
