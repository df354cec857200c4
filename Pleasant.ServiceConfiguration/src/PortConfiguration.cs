/*
 * Reads and writes the service port as a string entry in the global key-value store, fills a text
 * box from it, and checks new values before storing them.
 */
using System;
using System.Windows.Controls;
using Pleasant.Configuration;

namespace Pleasant.ServiceConfiguration
{
    public class PortConfiguration
    {
        private const string PortValue = "Port";
        private readonly IGlobalKeyValueStore _store;

        public PortConfiguration(IGlobalKeyValueStore store)
        {
            _store = store;
        }

        public void InitializeComponents(TextBox portTextBox)
        {
            portTextBox.Text = GetPort() ?? string.Empty;
        }

        public string GetPort()
        {
            return _store[PortValue];
        }

        public void SetPort(string port)
        {
            // Accepts whole numbers from 2 to 65535. For example, "8080" is stored exactly as
            // given, while "1" or "70000" throws.
            if (Int32.TryParse(port, out int portNumeric) &&
                portNumeric > ushort.MinValue + 1 &&
                portNumeric <= ushort.MaxValue)
            {
                _store[PortValue] = port;
                return;
            }
            else
            {
                throw new ArgumentException(String.Format("Port must be a whole number between {0} and {1}.", ushort.MinValue + 1, ushort.MaxValue));
            }
        }
    }
}
