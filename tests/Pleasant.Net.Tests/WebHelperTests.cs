using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace Pleasant.Net.Tests
{
    public class WebHelperTests
    {
        /// <summary>
        /// Binds port 0 so the OS picks an unused loopback port, then releases it so the listener
        /// below can take the same port.
        /// </summary>
        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        [Fact]
        public void IsValidUrl_asks_with_HEAD_and_fails_when_unreachable()
        {
            var port = FreePort();
            var prefix = "http://127.0.0.1:" + port + "/";
            // Nothing listens on the port yet, so the check must return false rather than throw.
            Assert.False(WebHelper.IsValidUrl(prefix));

            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(prefix);
                listener.Start();
                string method = null;
                var serve = Task.Run(() =>
                {
                    var ctx = listener.GetContext();
                    method = ctx.Request.HttpMethod;
                    ctx.Response.StatusCode = 200;
                    ctx.Response.Close();
                });
                Assert.True(WebHelper.IsValidUrl(prefix + "page"));
                // Waits for the handler so that method has been set before it is read.
                serve.Wait();
                Assert.Equal("HEAD", method);
            }
        }
    }
}
