/*
 * Holds the syslog host, port, facility and enabled flag copied from an ISysLog record; a null
 * record yields defaults, with IsEnabled false and Host null.
 */
using SyslogNet.Client;

namespace BelriZo.Business
{
	public class SysLogConfiguration
	{
		public string Host
		{
			get;
			set;
		}

		public short Port
		{
			get;
			set;
		}

		public Facility Facility
		{
			get;
			set;
		}

		public bool IsEnabled
		{
			get;
			set;
		}

		public static SysLogConfiguration FromDataModel(Data.ISysLog sysLog)
		{
			if (sysLog == null) return new SysLogConfiguration();

			var config = new SysLogConfiguration()
			{
				Host = sysLog.Host,
				Port = sysLog.Port,
				Facility = sysLog.Facility,
				IsEnabled = sysLog.IsEnabled
			};
			return config;
		}
	}
}
