/*
 * Implements ICentralizedLogSender by discarding every message it receives.
 */
namespace Pleasant.Logging
{
	public class NullCentralizedLogSender : ICentralizedLogSender
	{
		public void SendLogMessage(string message)
		{
		}
	}
}
