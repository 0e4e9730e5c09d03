// Stand-in for the maker's Z-Wave library: hosts, data sources, transports (TCP, serial) and the clients made on them.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using Utils;
using Utils.UI.Enums;
using ZWave.Enums;

namespace ZWave.Layers
{
    /// <summary>
    /// A board on the test bench: its source (S), programming (P) and debug (J) port names.
    /// </summary>
    public class DeviceHost
    {
        public string SName { get; set; }
        public string PName { get; set; }
        public string JName { get; set; }
        public string SArgs { get; set; }
        public string Alias { get; set; }
        public string ChipSeries { get; set; }
        public dynamic SType { get; set; }
    }

    public abstract class DataSource
    {
        public string SourceName { get; protected set; }
        public string Alias { get; protected set; }
    }

    public class SocketDataSource : DataSource
    {
        public int Port { get; }

        public SocketDataSource(string host, int port, string args = null, string alias = null)
        {
            SourceName = host;
            Port = port;
            Alias = alias;
        }
    }

    public class SerialPortDataSource : DataSource
    {
        public BaudRates BaudRate { get; }
        public string Args { get; }

        public SerialPortDataSource(string portName, BaudRates baudRate, string alias = null, string args = null)
        {
            SourceName = portName;
            BaudRate = baudRate;
            Alias = alias;
            Args = args;
        }
    }

    /// <summary>
    /// A byte stream to a port: a TCP connection for a SocketDataSource, a serial port for a SerialPortDataSource.
    /// Received bytes are queued in the chunks they arrive in.
    /// </summary>
    public class TransportClient
    {
        private Stream _stream;
        private IDisposable _owner;
        public BlockingCollection<byte[]> Received { get; private set; } = new BlockingCollection<byte[]>();
        public bool IsOpen { get { return _stream != null; } }

        public void Open(DataSource dataSource)
        {
            if (_stream != null)
            {
                return;
            }
            if (dataSource is SocketDataSource socket)
            {
                TcpClient client = new TcpClient();
                client.Connect(socket.SourceName, socket.Port);
                _owner = client;
                _stream = client.GetStream();
            }
            else if (dataSource is SerialPortDataSource serial)
            {
                SerialPort port = new SerialPort(serial.SourceName, (int)serial.BaudRate);
                port.Open();
                _owner = port;
                _stream = port.BaseStream;
            }
            else
            {
                throw new InvalidOperationException("No data source");
            }
            Received = new BlockingCollection<byte[]>();
            Stream stream = _stream;
            BlockingCollection<byte[]> received = Received;
            new System.Threading.Thread(() =>
            {
                byte[] buffer = new byte[4096];
                try
                {
                    int n;
                    while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        received.Add(buffer.Take(n).ToArray());
                    }
                }
                catch (Exception)
                {
                }
                received.CompleteAdding();
            }) { IsBackground = true }.Start();
        }

        public void WriteData(byte[] data)
        {
            _stream.Write(data, 0, data.Length);
            _stream.Flush();
        }

        public void Close()
        {
            _owner?.Dispose();
            _owner = null;
            _stream = null;
        }
    }

    public interface IApplicationClient
    {
        dynamic ChipType { get; set; }
        DataSource DataSource { get; set; }
        TransportClient TransportClient { get; }
        void Connect();
        void Disconnect();
        ZWave.Operations.RequestResult Request(byte[] data, ByteIndex[] expected, int timeoutMs);
    }

    public interface IApplicationLayer
    {
        IApplicationClient CreateClient();
    }

    /// <summary>
    /// Makes plain byte-stream clients (a programming port, a bootloader).
    /// </summary>
    public class ApplicationLayer : IApplicationLayer
    {
        public IApplicationClient CreateClient()
        {
            return new Application.ApplicationClient();
        }
    }

    /// <summary>
    /// The services' log: nothing reads it, so the stand-in keeps no lines.
    /// </summary>
    [Serializable]
    public class DeviceManagerBase
    {
        public ServiceSettings Settings { get; set; }
        public object SessionLayer { get; } = new object();

        public void Log(string text, LogLevels logLevel)
        {
        }
    }
}

namespace ZWave.Layers.Application
{
    /// <summary>
    /// A client on a byte stream; Request writes a frame and waits for one whose bytes match the expected pattern.
    /// </summary>
    public class ApplicationClient : IApplicationClient
    {
        public dynamic ChipType { get; set; } = (byte)0;
        public DataSource DataSource { get; set; }
        public TransportClient TransportClient { get; } = new TransportClient();
        public SessionClient SessionClient { get; } = new SessionClient();

        public virtual void Connect()
        {
            TransportClient.Open(DataSource);
        }

        public virtual void Disconnect()
        {
            TransportClient.Close();
        }

        public ZWave.Operations.RequestResult Request(byte[] data, ByteIndex[] expected, int timeoutMs)
        {
            ZWave.Operations.RequestResult result = new ZWave.Operations.RequestResult();
            if (!TransportClient.IsOpen)
            {
                return result;
            }
            while (TransportClient.Received.TryTake(out _))
            {
            }
            TransportClient.WriteData(data);
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (DateTime.Now < end)
            {
                int left = Math.Max(0, (int)(end - DateTime.Now).TotalMilliseconds);
                if (TransportClient.Received.TryTake(out byte[] frame, left) && ByteIndex.Matches(expected, frame))
                {
                    result.Payload = frame;
                    result.State = ActionStates.Completed;
                    return result;
                }
            }
            result.State = ActionStates.Expired;
            return result;
        }
    }

    /// <summary>
    /// The session layer's managers of a client (settings, security), found by their type.
    /// </summary>
    public class SessionClient
    {
        public List<object> SubstituteManagers { get; } = new List<object>();

        public object GetSubstituteManager(Type type)
        {
            return SubstituteManagers.FirstOrDefault(type.IsInstanceOfType);
        }
    }

    public class SettingsSubstituteManager
    {
        public SendDataDeviceSettings SendDataDeviceSettings { get; } = new SendDataDeviceSettings();
    }

    /// <summary>
    /// How a device sends data: supervision, Multi Channel, CRC-16, security and multicast options.
    /// </summary>
    public class SendDataDeviceSettings
    {
        public int CallbackWaitTimeoutMs { get; set; }
        public byte DstEndPoint { get; set; }
        public bool IsAutoIncrementEnabled { get; set; }
        public bool IsBitAdress { get; set; }
        public bool IsCRC16Enabled { get; set; }
        public bool IsForceMultiCastEnabled { get; set; }
        public bool IsMultiChannelEnabled { get; set; }
        public bool IsSecureEnabled { get; set; }
        public bool IsSecureEnabledSpecified { get; set; }
        public bool IsSkipWaitingSendCallbackEnabled { get; set; }
        public bool IsStatusUpdateEnabled { get; set; }
        public bool IsSupervisionGetEnabled { get; set; }
        public bool IsSupressMulticastFollowUpEnabled { get; set; }
        public int MaxBytesPerFrameSize { get; set; }
        public int ResponseDelayMs { get; set; }
        public byte SessionID { get; set; }
        public byte SrcEndPoint { get; set; }
        public int TransportServiceMaxSize { get; set; }

        public void Clear()
        {
            CallbackWaitTimeoutMs = 0;
            DstEndPoint = 0;
            IsAutoIncrementEnabled = false;
            IsBitAdress = false;
            IsCRC16Enabled = false;
            IsForceMultiCastEnabled = false;
            IsMultiChannelEnabled = false;
            IsSecureEnabled = false;
            IsSecureEnabledSpecified = false;
            IsSkipWaitingSendCallbackEnabled = false;
            IsStatusUpdateEnabled = false;
            IsSupervisionGetEnabled = false;
            IsSupressMulticastFollowUpEnabled = false;
            MaxBytesPerFrameSize = 0;
            ResponseDelayMs = 0;
            SessionID = 0;
            SrcEndPoint = 0;
            TransportServiceMaxSize = 0;
        }
    }
}

namespace ZWave.Layers.Transport
{
    /// <summary>
    /// This class is empty in this stub and opens no port. TransportClient opens the serial port or
    /// TCP connection itself from the data source, whereas the library's transport layers carry the
    /// bytes for the clients built on them.
    /// </summary>
    public class SerialPortTransportLayer
    {
    }

    public class TcpClientTransportLayer
    {
    }
}

namespace ZWave.Operations
{
    /// <summary>
    /// The frame a request was answered with; true when an answer came.
    /// </summary>
    public class RequestResult : ActionResult
    {
        public byte[] Payload { get; set; }
    }
}

namespace ZWave.TextApplication.Operations
{
    public class RequestResult : ActionResult
    {
        public string ReceivedText { get; set; }
        public byte[] ReceivedData { get; set; }
    }

    public class ReceiveResult : ActionResult
    {
        public string ReceivedText { get; set; }
    }
}

namespace ZWave.TextApplication
{
    using ZWave.Layers;
    using ZWave.TextApplication.Operations;

    public class TextFrameLayer
    {
    }

    public class TextApplicationLayer
    {
        /// <summary>
        /// The session, frame and transport layers passed in are ignored in this stub. Each
        /// TextDevice opens its own TransportClient on its DataSource and does not go through the
        /// layers given here, as the library's devices do.
        /// </summary>
        public TextApplicationLayer(object sessionLayer, TextFrameLayer frameLayer, object transportLayer)
        {
        }

        public TextDevice CreateTextDevice()
        {
            return new TextDevice();
        }
    }

    /// <summary>
    /// A text console (a device's debug port): lines are sent with RequestEndOfLine, answers end with ResponseEndOfLine.
    /// </summary>
    public class TextDevice : IDisposable
    {
        private readonly TransportClient _transport = new TransportClient();
        public DataSource DataSource { get; set; }
        public string RequestEndOfLine { get; set; } = "\r\n";
        public string ResponseEndOfLine { get; set; }

        public void Connect()
        {
            _transport.Open(DataSource);
        }

        public void Send(string text)
        {
            _transport.WriteData(Encoding.ASCII.GetBytes(text + RequestEndOfLine));
        }

        /// <summary>
        /// Text received until it ends with ResponseEndOfLine, or all of it when the time is up.
        /// </summary>
        private string Read(int timeoutMs, Func<bool> isCancelled)
        {
            StringBuilder text = new StringBuilder();
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (DateTime.Now < end && !isCancelled())
            {
                if (_transport.Received.TryTake(out byte[] chunk, Math.Min(50, Math.Max(0, (int)(end - DateTime.Now).TotalMilliseconds))))
                {
                    text.Append(Encoding.ASCII.GetString(chunk));
                    if (!string.IsNullOrEmpty(ResponseEndOfLine) && text.ToString().EndsWith(ResponseEndOfLine))
                    {
                        break;
                    }
                }
            }
            return text.ToString();
        }

        public RequestResult Request(string text, int timeoutMs)
        {
            while (_transport.Received.TryTake(out _))
            {
            }
            Send(text);
            string answer = Read(timeoutMs, () => false);
            return new RequestResult
            {
                ReceivedText = answer,
                ReceivedData = Encoding.ASCII.GetBytes(answer),
                State = answer.Length > 0 ? ActionStates.Completed : ActionStates.Expired
            };
        }

        public ActionToken ReceiveData(int timeoutMs, Action<IActionItem> completedCallback)
        {
            ReceiveResult result = new ReceiveResult();
            return ActionToken.Start(result, token =>
            {
                result.ReceivedText = Read(timeoutMs, () => !token.IsStateActive);
                return result.ReceivedText.Length > 0 ? ActionStates.Completed : ActionStates.Expired;
            }, 0, completedCallback);
        }

        /// <summary>
        /// Hands every text received to the callback until the token is cancelled.
        /// </summary>
        public ActionToken Listen(Action<string> callback, Action<IActionItem> completedCallback)
        {
            ReceiveResult result = new ReceiveResult();
            return ActionToken.Start(result, token =>
            {
                while (token.IsStateActive)
                {
                    if (_transport.Received.TryTake(out byte[] chunk, 50))
                    {
                        callback(Encoding.ASCII.GetString(chunk));
                    }
                }
                return ActionStates.Cancelled;
            }, 0, completedCallback);
        }

        public void Cancel(ActionToken token)
        {
            token?.SetCompleted(ActionStates.Cancelled);
        }

        public void Dispose()
        {
            _transport.Close();
        }
    }
}
