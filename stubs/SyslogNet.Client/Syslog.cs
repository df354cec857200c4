// Stand-in for the SyslogNet.Client library (not served here): a syslog message, its RFC 3164 form and a UDP sender,
// the members the audit service (019) calls. It sends real syslog datagrams.
using System;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;
using SyslogNet.Client.Serialization;

namespace SyslogNet.Client
{
	/// <summary>The facility codes of RFC 5424 (section 6.2.1), in their numeric order.</summary>
	public enum Facility
	{
		KernelMessages = 0,
		UserLevelMessages = 1,
		MailSystem = 2,
		SystemDaemons = 3,
		SecurityMessages = 4,
		SyslogInternal = 5,
		LinePrinter = 6,
		NetworkNews = 7,
		Uucp = 8,
		ClockDaemon = 9,
		AuthorizationMessages = 10,
		FtpDaemon = 11,
		NtpSubsystem = 12,
		LogAudit = 13,
		LogAlert = 14,
		ClockDaemon2 = 15,
		LocalUse0 = 16,
		LocalUse1 = 17,
		LocalUse2 = 18,
		LocalUse3 = 19,
		LocalUse4 = 20,
		LocalUse5 = 21,
		LocalUse6 = 22,
		LocalUse7 = 23
	}

	/// <summary>The severities of RFC 5424 (section 6.2.1).</summary>
	public enum Severity
	{
		Emergency = 0,
		Alert = 1,
		Critical = 2,
		Error = 3,
		Warning = 4,
		Notice = 5,
		Informational = 6,
		Debug = 7
	}

	public class SyslogMessage
	{
		public SyslogMessage(DateTimeOffset? dateTimeOffset, Facility facility, Severity severity, string hostName, string appName, string message)
		{
			DateTimeOffset = dateTimeOffset;
			Facility = facility;
			Severity = severity;
			HostName = hostName;
			AppName = appName;
			Message = message;
		}

		public DateTimeOffset? DateTimeOffset { get; private set; }
		public Facility Facility { get; private set; }
		public Severity Severity { get; private set; }
		public string HostName { get; private set; }
		public string AppName { get; private set; }
		public string Message { get; private set; }
	}
}

namespace SyslogNet.Client.Serialization
{
	public interface ISyslogMessageSerializer
	{
		void Serialize(SyslogMessage message, Stream stream);
	}

	/// <summary>
	/// The BSD syslog form of RFC 3164: "&lt;PRI&gt;Mmm dd hh:mm:ss HOST TAG: MSG", PRI being facility * 8 + severity.
	/// </summary>
	public class SyslogRfc3164MessageSerializer : ISyslogMessageSerializer
	{
		public void Serialize(SyslogMessage message, Stream stream)
		{
			var time = message.DateTimeOffset ?? DateTimeOffset.Now;
			var timestamp = time.ToString("MMM", CultureInfo.InvariantCulture) + " " + time.Day.ToString(CultureInfo.InvariantCulture).PadLeft(2) + time.ToString(" HH:mm:ss", CultureInfo.InvariantCulture);
			var text = string.Format(CultureInfo.InvariantCulture, "<{0}>{1} {2} {3}: {4}", (int)message.Facility * 8 + (int)message.Severity, timestamp,
				Word(message.HostName), Word(message.AppName), message.Message);
			var bytes = Encoding.ASCII.GetBytes(text);
			stream.Write(bytes, 0, bytes.Length);
		}

		/// <summary>Host and tag are single words in RFC 3164; a missing one is sent as "-".</summary>
		private static string Word(string value)
		{
			return string.IsNullOrEmpty(value) ? "-" : value.Replace(' ', '_');
		}
	}
}

namespace SyslogNet.Client.Transport
{
	/// <summary>Sends each message as one UDP datagram to the host and port.</summary>
	public class SyslogUdpSender : IDisposable
	{
		private readonly string _hostname;
		private readonly int _port;
		private readonly UdpClient _udp = new UdpClient();

		public SyslogUdpSender(string hostname, int port)
		{
			_hostname = hostname;
			_port = port;
		}

		public void Send(SyslogMessage message, ISyslogMessageSerializer serializer)
		{
			using (var stream = new MemoryStream())
			{
				serializer.Serialize(message, stream);
				var datagram = stream.ToArray();
				_udp.Send(datagram, datagram.Length, _hostname, _port);
			}
		}

		public void Dispose()
		{
			_udp.Close();
		}
	}
}
