// Stands in for the program's rules in the Windows Firewall, which is not on this machine: each call reports that
// with a COMException (as the firewall's COM interface does when the firewall is off), and the callers log that
// the firewall appears to be disabled and go on.
using System.Runtime.InteropServices;

namespace Pleasant.Win32
{
	public enum FwProtocol
	{
		TCP = 6,
		UDP = 17
	}

	public static class Firewall
	{
		public static void GloballyOpenPortAllProfiles(string name, int port, FwProtocol protocol)
		{
			throw NotAvailable();
		}

		public static void GloballyClosePortAllProfiles(int port, FwProtocol protocol)
		{
			throw NotAvailable();
		}

		private static COMException NotAvailable()
		{
			return new COMException("The Windows Firewall is not available on this machine.");
		}
	}
}
