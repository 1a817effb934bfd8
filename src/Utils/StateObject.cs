/*
 * Carries the per-connection read state through asynchronous receives: socket, 1024-byte buffer,
 * pending text and UTF-8 decoder.
 */
using System.Net.Sockets;
using System.Text;

namespace Utils
{
    public class StateObject
    {
        public const int BufferSize = 1024;
        public Socket workSocket = null;
        public byte[] buffer = new byte[BufferSize];
        public StringBuilder sb = new StringBuilder();
        public Decoder decoder = Encoding.UTF8.GetDecoder();
    }
}
