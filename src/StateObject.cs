/*
 * Carries a client socket and its fixed 1024-byte receive buffer from BeginReceive to the receive
 * callback.
 */
using System.Net.Sockets;
using System.Text;
using System.Security.Cryptography;
namespace runweb
{
    public class StateObject
    {
        // 用于从套接字读取数据的 Size 缓冲区。 
        public const int BufferSize = 1024;

        public System.Net.Sockets.Socket workSocket = null;

        public byte[] buffer = new byte[BufferSize];

        public System.Text.StringBuilder sb = new StringBuilder();
    }
}
