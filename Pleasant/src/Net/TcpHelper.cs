using System.Net.Sockets;

namespace Pleasant.Net
{
    public static class TcpHelper
    {
        /// <summary>
        /// Shared across all callers with no locking, so concurrent calls to FindUnusedPort can
        /// race on it.
        /// </summary>
        private static int _NextPossibleUnusedPort = 1025;

        /// <summary>
        /// Returns true if port is open on host
        /// </summary>
        public static bool PortIsOpen(string host, int port)
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    client.Connect(host, port);
                    client.Client.Close();

                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Attempts to find a port number that's not in use. If starts at 1025 and goes up
        /// (numbers below 1025 are less safe). 
        /// </summary>
        public static int FindUnusedPort()
        {
            // A port counts as used only if something accepts a connection on localhost; a refused
            // or failed connect is treated as free.
            while (PortIsOpen("localhost", _NextPossibleUnusedPort))
            {
                _NextPossibleUnusedPort++;
                // Ports <1025 are reserved for standard protocols and could be in use
                if (_NextPossibleUnusedPort > 32000)
                    _NextPossibleUnusedPort = 1025;
            }
            // Post-increment returns the free port and moves past it, so the next call starts one
            // higher.
            return _NextPossibleUnusedPort++;
        }
    }
}
