// Stand-in for a Z-Wave module on a serial port (a device): its network ids, RF region, node information, learn mode, DSK and the frames it sends; its radio is a local TCP endpoint.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ZWave.BasicApplication.Operations;
using ZWave.Devices;
using ZWave.Enums;

namespace ZWave.Module
{
    /// <summary>
    /// What one end point announces: its device classes and the command classes it supports without and with security.
    /// </summary>
    public record NodeInformation(byte GenericDeviceClass, byte SpecificDeviceClass, byte[] CommandClasses, byte[] SecureCommandClasses);

    /// <summary>
    /// A stand-in Z-Wave module. Which ones exist is the setting ZWAVE_STANDIN_MODULES: a comma-separated list of
    /// "port" or "port=host:port"; the first part is the serial port name the module is found on, the second the
    /// local TCP endpoint where its radio listens. On the radio each line is one frame: "&lt;node id&gt; &lt;hex bytes&gt;",
    /// written to the module as a frame received from that node, and by the module for each frame it sends (to that
    /// node; 255 is all nodes). A protocol frame Assign IDs (01 03 node-id home-id[4]) received in learn mode gives
    /// the module its network ids and ends learn mode.
    /// </summary>
    public class ZWaveModule
    {
        private const string ModulesVariable = "ZWAVE_STANDIN_MODULES";
        /// <summary>
        /// How long a module takes to answer when its port is opened.
        /// </summary>
        private static readonly TimeSpan AnswerTime = TimeSpan.FromMilliseconds(500);
        private const byte ProtocolCommandClass = 0x01;
        private const byte AssignIds = 0x03;
        private static readonly Dictionary<string, ZWaveModule> modules = new Dictionary<string, ZWaveModule>();
        private readonly List<StreamWriter> radio = new List<StreamWriter>();
        private TaskCompletionSource<ActionStates> learnMode;

        public uint HomeId { get; private set; }
        public ushort NodeId { get; private set; }
        public string RfRegion { get; set; }
        /// <summary>
        /// Per end point (0 is the root device).
        /// </summary>
        public Dictionary<byte, NodeInformation> NodeInformation { get; } = new Dictionary<byte, NodeInformation>();
        private bool IsLearnMode => learnMode != null;
        /// <summary>
        /// The DSK of the module's S2 key (eight groups of five digits); the stand-in derives its key from its port name.
        /// </summary>
        public string Dsk { get; }
        /// <summary>
        /// Every frame the module was asked to send, in order.
        /// </summary>
        public List<SendDataExOperation> SentFrames { get; } = new List<SendDataExOperation>();
        /// <summary>
        /// A frame for the application (decrypted; the end points are still in its encapsulation).
        /// </summary>
        public event Action<AchData> FrameReceived;

        /// <summary>
        /// The ports the setting names.
        /// </summary>
        public static IEnumerable<string> StandInPorts => Setting().Keys;

        private static Dictionary<string, string> Setting() =>
            (Environment.GetEnvironmentVariable(ModulesVariable) ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Select(entry => entry.Split('=', 2)).GroupBy(parts => parts[0]).ToDictionary(g => g.Key, g => g.First().ElementAtOrDefault(1));

        /// <summary>
        /// The module that answers on the port, or null when none does. A module keeps its state while the process runs.
        /// </summary>
        public static ZWaveModule Open(string port)
        {
            ZWaveModule module;
            lock (modules)
            {
                if (!modules.TryGetValue(port, out module) && Setting().TryGetValue(port, out string radioEndPoint))
                {
                    modules[port] = module = new ZWaveModule(port, radioEndPoint);
                }
            }
            if (module != null)
            {
                Thread.Sleep(AnswerTime);
            }
            return module;
        }

        private ZWaveModule(string port, string radioEndPoint)
        {
            byte[] key = SHA256.HashData(Encoding.UTF8.GetBytes(port));
            Dsk = string.Join("-", Enumerable.Range(0, 8).Select(i => BinaryPrimitives.ReadUInt16BigEndian(key.AsSpan(i * 2)).ToString("D5")));
            Reset();
            if (radioEndPoint != null)
            {
                TcpListener listener = new TcpListener(IPEndPoint.Parse(radioEndPoint));
                listener.Start();
                new Thread(() => Listen(listener)) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// Back to the factory state: out of any network (node id 0, a new home id), learn mode ended.
        /// </summary>
        public void Reset()
        {
            NodeId = 0;
            HomeId = (uint)Random.Shared.NextInt64(1, uint.MaxValue);
            StopLearnMode();
        }

        /// <summary>
        /// Starts learn mode; the task ends with Completed when a controller assigned the ids, or Cancelled.
        /// </summary>
        public Task<ActionStates> LearnMode()
        {
            lock (radio)
            {
                learnMode ??= new TaskCompletionSource<ActionStates>(TaskCreationOptions.RunContinuationsAsynchronously);
                return learnMode.Task;
            }
        }

        public void StopLearnMode() => EndLearnMode(ActionStates.Cancelled);

        private void EndLearnMode(ActionStates result)
        {
            lock (radio)
            {
                learnMode?.TrySetResult(result);
                learnMode = null;
            }
        }

        /// <summary>
        /// Sends the frame on the radio; CompleteOk when a node took it, else CompleteNoAcknowledge.
        /// </summary>
        public TransmitStatuses Send(SendDataExOperation frame)
        {
            lock (radio)
            {
                SentFrames.Add(frame);
                string line = $"{frame.DstNode.NodeId} {Convert.ToHexString(frame.Data)}";
                int taken = radio.Count(writer =>
                {
                    try
                    {
                        writer.WriteLine(line);
                        return true;
                    }
                    catch (Exception e) when (e is IOException || e is ObjectDisposedException)
                    {
                        return false;
                    }
                });
                return taken > 0 ? TransmitStatuses.CompleteOk : TransmitStatuses.CompleteNoAcknowledge;
            }
        }

        /// <summary>
        /// Sends the root device's node information to all nodes: device classes, then the command classes
        /// supported without security.
        /// </summary>
        public TransmitStatuses SendNodeInfo()
        {
            NodeInformation.TryGetValue(0, out NodeInformation info);
            byte[] data = info == null ? new byte[0] : new[] { info.GenericDeviceClass, info.SpecificDeviceClass }.Concat(info.CommandClasses).ToArray();
            return Send(new SendDataExOperation(null, new NodeTag(NodeId), new NodeTag(0xFF), data, TransmitOptions.None, TransmitSecurityOptions.NONE,
                SecuritySchemes.NONE, TransmitOptions2.NONE));
        }

        /// <summary>
        /// Takes a frame from the radio: protocol frames the module handles itself, the others go to the application.
        /// </summary>
        private void Receive(NodeTag source, byte[] command)
        {
            if (command.Length == 0)
            {
                return;
            }
            if (command[0] == ProtocolCommandClass)
            {
                if (command.Length >= 7 && command[1] == AssignIds && IsLearnMode)
                {
                    NodeId = command[2];
                    HomeId = BinaryPrimitives.ReadUInt32BigEndian(command.AsSpan(3));
                    EndLearnMode(ActionStates.Completed);
                }
                return;
            }
            FrameReceived?.Invoke(new AchData(source, new NodeTag(NodeId), command, SecuritySchemes.NONE));
        }

        private void Listen(TcpListener listener)
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                NetworkStream stream = client.GetStream();
                StreamWriter writer = new StreamWriter(stream) { AutoFlush = true, NewLine = "\n" };
                lock (radio)
                {
                    radio.Add(writer);
                }
                new Thread(() => Read(new StreamReader(stream), writer)) { IsBackground = true }.Start();
            }
        }

        private void Read(StreamReader reader, StreamWriter writer)
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length == 2 && ushort.TryParse(parts[0], out ushort source))
                    {
                        Receive(new NodeTag(source), Convert.FromHexString(parts[1]));
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is FormatException)
            {
            }
            lock (radio)
            {
                radio.Remove(writer);
            }
        }
    }
}
