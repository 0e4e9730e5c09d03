using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Tests.Services
{
    /// <summary>
    /// A test's own TCP peer on 127.0.0.1: it answers each chunk it receives with what the answer function
    /// makes of it (nothing for null) and keeps what it received.
    /// </summary>
    sealed class TcpPeer : IDisposable
    {
        private readonly TcpListener _listener;
        private NetworkStream _last;
        public List<byte[]> Received { get; } = new List<byte[]>();
        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        public TcpPeer(int port, Func<byte[], byte[]> answer)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            for (int tries = 0; ; tries++)
            {
                try { _listener.Start(); break; }
                catch (SocketException) when (tries < 50) { Thread.Sleep(100); }
            }
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        NetworkStream stream = _listener.AcceptTcpClient().GetStream();
                        _last = stream;
                        new Thread(() => Serve(stream, answer)) { IsBackground = true }.Start();
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// A text console: one answer per line ending with '\r'.
        /// </summary>
        public static TcpPeer Console(Func<string, string> answer)
        {
            return new TcpPeer(0, data => Encoding.ASCII.GetString(data).Split('\r', StringSplitOptions.RemoveEmptyEntries)
                .Select(answer).Where(a => a != null).Select(Encoding.ASCII.GetBytes).SelectMany(b => b).ToArray() is byte[] b && b.Length > 0 ? b : null);
        }

        private void Serve(NetworkStream stream, Func<byte[], byte[]> answer)
        {
            byte[] buffer = new byte[1024];
            int n;
            try
            {
                while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    byte[] data = buffer.Take(n).ToArray();
                    lock (Received)
                    {
                        Received.Add(data);
                    }
                    if (answer(data) is byte[] reply)
                    {
                        stream.Write(reply);
                    }
                }
            }
            catch (Exception) { }
        }

        public void Push(string text) => _last.Write(Encoding.ASCII.GetBytes(text));

        public void Dispose() => _listener.Stop();
    }
}
