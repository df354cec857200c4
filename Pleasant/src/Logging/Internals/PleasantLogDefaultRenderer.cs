/*
 * Formats an NLog event as one line: a timestamp, the upper-cased level, the logger name and, when
 * it is not blank, the formatted message. An attached exception goes on the following lines, with
 * up to five levels of inner exceptions and with blank lines removed.
 */
using NLog;
using NLog.Config;
using NLog.LayoutRenderers;
using System;
using System.Text;

namespace Pleasant.Logging.Internals
{
	[ThreadAgnostic]
	[LayoutRenderer(Name)]
	internal class PleasantLogDefaultRenderer : LayoutRenderer
	{
		public const string Name = "PleasantLogDefault";
		private const int MaxInnerExceptionLevel = 5;
		private const string Spacer = " ";

		protected override void Append(StringBuilder builder, LogEventInfo logEvent)
		{
			builder.Append(FormatDate(logEvent.TimeStamp)).Append(Spacer).Append(logEvent.Level.Name.ToUpper()).Append(
				Spacer).Append(logEvent.LoggerName);

			if (!String.IsNullOrWhiteSpace(logEvent.FormattedMessage))
			{
				builder.Append(Spacer).Append(logEvent.FormattedMessage);
			}

			if (logEvent.Exception != null)
			{
				builder.AppendLine();

				// A new renderer is built for each event. The outer exception shows its full type
				// name and inner exceptions show their short type.
				var exceptionRenderer = new ExceptionLayoutRenderer
					{
						Format = "type,method,message,data,stacktrace",
						Separator = Environment.NewLine,
						InnerExceptionSeparator = Environment.NewLine,
						MaxInnerExceptionLevel = MaxInnerExceptionLevel,
						InnerFormat = "shortType,method,message,data,stacktrace",
					};

				var exceptionStr = exceptionRenderer.Render(logEvent);
				// A single Replace pass leaves two line breaks where there were three, so the loop
				// repeats until no doubled break remains.
				while (exceptionStr.Contains(Environment.NewLine + Environment.NewLine))
				{
					exceptionStr = exceptionStr.Replace(Environment.NewLine + Environment.NewLine, Environment.NewLine);
				}
				builder.Append(exceptionStr);
			}
		}

		private static string FormatDate(DateTime timeStamp)
		{
			// Uses a 24-hour clock and four fractional-second digits.
			return timeStamp.ToString("yyyy-MM-dd HH:mm:ss.ffff");
		}
	}
}
