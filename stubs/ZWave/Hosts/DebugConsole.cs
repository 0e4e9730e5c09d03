// Stand-in for the debug console of a device under test (a device, over TCP): it answers the debug commands the services send for a stand-in end device on the in-process radio.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ZWave.BasicApplication.Devices;
using ZWave.Enums;

namespace StandIns
{
    /// <summary>
    /// Listens on 127.0.0.1 at the port ZATS_DEBUG_CONSOLE_PORT (default 47803; 0 takes a free one, see Port). A command
    /// is a line "&lt;channel&gt; &lt;command&gt;" ending with '\r', on channel "a": "ZW" is answered with the device's firmware id
    /// ("ZW Firmware ID: 0712\r": chip type, then application id); "Reset" restarts the device (off the radio and back);
    /// "LearnModeStart" puts the device in learn mode on its radio, and the console then prints how learn mode ended
    /// ("Learn mode Done: node 2\r"). Other lines get no answer.
    /// </summary>
    public sealed class DebugConsole : IDisposable
    {
        private const int LearnModeTimeoutMs = 10000;
        private readonly TcpListener _listener;
        private readonly Device _device;
        private readonly ushort _firmwareId;
        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;
        public int Resets { get; private set; }

        public DebugConsole(Device device, ushort firmwareId)
        {
            _device = device;
            _firmwareId = firmwareId;
            _listener = new TcpListener(IPAddress.Loopback, int.Parse(Environment.GetEnvironmentVariable("ZATS_DEBUG_CONSOLE_PORT") ?? "47803"));
            _listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        NetworkStream stream = _listener.AcceptTcpClient().GetStream();
                        new Thread(() => Serve(stream)) { IsBackground = true }.Start();
                    }
                }
                catch (Exception) { } // stopped
            }) { IsBackground = true }.Start();
        }

        private void Serve(NetworkStream stream)
        {
            string text = "";
            byte[] buffer = new byte[1024];
            try
            {
                for (int n; (n = stream.Read(buffer, 0, buffer.Length)) > 0;)
                {
                    text += Encoding.ASCII.GetString(buffer, 0, n);
                    for (int end; (end = text.IndexOf('\r')) >= 0; text = text.Substring(end + 1))
                    {
                        Execute(text.Substring(0, end).Trim().Split(' '), stream);
                    }
                }
            }
            catch (Exception) { } // closed
        }

        private void Execute(string[] words, NetworkStream stream)
        {
            void Print(string line) => stream.Write(Encoding.ASCII.GetBytes(line + "\r"));
            if (words.Length != 2 || words[0] != "a")
            {
                return;
            }
            switch (words[1])
            {
                case "ZW":
                    Print($"ZW Firmware ID: {_firmwareId:X4}");
                    break;
                case "Reset":
                    _device.Disconnect();
                    _device.Connect();
                    Resets++;
                    break;
                case "LearnModeStart":
                    ThreadPool.QueueUserWorkItem(_ =>
                    {
                        var learned = _device.SetLearnMode(LearnModes.LearnModeClassic, false, LearnModeTimeoutMs);
                        Print($"Learn mode {learned.LearnModeStatus}: node {learned.NodeId}");
                    });
                    break;
            }
        }

        public void Dispose() => _listener.Stop();
    }
}
