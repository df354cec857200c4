/*
 * NLog target named "Centralized" that renders each event through its layout and passes the text
 * to the injected ICentralizedLogSender.
 */
using NLog;
using NLog.Targets;
using Pleasant.DependencyInjection;

namespace Pleasant.Logging.Internals
{
	[Target("Centralized")]
	internal sealed class CentralizedLogService : TargetWithLayout
	{
		protected override void Write(LogEventInfo logEvent)
		{
			Service.Get<ICentralizedLogSender>().SendLogMessage(Layout.Render(logEvent));
		}
	}
}
