/*
 * Reports whether a TCP connection to the given host and port opens. Any failure, such as name
 * resolution or refusal, yields false.
 */
using System.Windows.Forms;
using System.Net.Sockets;

namespace pryHandlers
{
    public class clsServerStatus
    {
        public bool PingHost(string _HostURI, int _PortNumber)
        {
            try
            {
                TcpClient client = new TcpClient(_HostURI, _PortNumber);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
