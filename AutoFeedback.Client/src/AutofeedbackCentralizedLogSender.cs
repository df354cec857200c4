/*
 * Adapts AutoFeedbackSender to ICentralizedLogSender, so each log message given to it is sent as
 * an Error record in the background.
 */
using Pleasant.Logging;

namespace AutoFeedback.Client
{
    public class AutofeedbackCentralizedLogSender : ICentralizedLogSender
    {
        private readonly AutoFeedbackSender _sender;
        public AutofeedbackCentralizedLogSender(AutoFeedbackSender sender)
        {
            _sender = sender;
        }

        public void SendLogMessage(string message)
        {
            _sender.SendLogMessage(message);
        }
    }
}
