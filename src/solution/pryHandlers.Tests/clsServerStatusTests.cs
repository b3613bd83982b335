using System.Net;
using System.Net.Sockets;
using Xunit;

namespace pryHandlers.Tests
{
    /// <summary>
    /// Checks clsServerStatus.PingHost against a loopback listener, expecting true while it listens
    /// and false once the same port is closed.
    /// </summary>
    public class clsServerStatusTests
    {
        [Fact]
        public void PingHostTellsWhetherAServerListens()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Assert.True(new clsServerStatus().PingHost("127.0.0.1", port));
            listener.Stop();
            Assert.False(new clsServerStatus().PingHost("127.0.0.1", port));
        }
    }
}
