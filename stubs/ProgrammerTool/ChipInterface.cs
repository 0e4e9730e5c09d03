// Stand-in for a chip's programming interface on TCP port 4901 (a device): frames 0xEF 0x00 <command> <payload>, answered 0x00 0x01 <command>; what it is told to store goes into the chip's state (Chip).
using System.Net;
using System.Net.Sockets;

/// <summary>
/// Listens on 127.0.0.1 at port 4901, where the services reach a chip they are given by IP address; its state is the one
/// the programmer tool keeps for the port "127.0.0.1". Commands: 0x01 software version (answered when the chip holds an
/// image), 0x02/0x03 programming mode on/off, 0x04 signature byte (the request's byte, then the chip's signature bytes; a plain
/// acknowledgement when its state holds none), 0x05 EEPROM access on/off
/// (first payload byte 1/0), 0x06 store home id (0x00 and four bytes; in programming mode with EEPROM access only).
/// </summary>
public sealed class ChipInterface : IDisposable
{
    public const int Port = 4901;
    private const string Address = "127.0.0.1";
    private static readonly Dictionary<byte, int> FrameLengths = new Dictionary<byte, int> { [0x04] = 4, [0x05] = 5, [0x06] = 8 };
    private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, Port);
    private bool _programming, _eeprom;

    public ChipInterface()
    {
        // Another chip stand-in (of another program) may still hold the port for a moment.
        for (int tries = 0; ; tries++)
        {
            try { _listener.Start(); break; }
            catch (SocketException) when (tries < 100) { Thread.Sleep(100); }
        }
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

    /// <summary>
    /// Takes the frames out of what arrives (bytes before a frame's 0xEF 0x00 are dropped) and answers each.
    /// </summary>
    private void Serve(NetworkStream stream)
    {
        List<byte> data = new List<byte>();
        byte[] buffer = new byte[1024];
        try
        {
            for (int n; (n = stream.Read(buffer, 0, buffer.Length)) > 0;)
            {
                data.AddRange(buffer.Take(n));
                while (data.Count >= 3)
                {
                    if (data[0] != 0xEF || data[1] != 0x00)
                    {
                        data.RemoveAt(0);
                        continue;
                    }
                    int length = FrameLengths.GetValueOrDefault(data[2], 3);
                    if (data.Count < length)
                    {
                        break;
                    }
                    byte[] frame = data.Take(length).ToArray();
                    data.RemoveRange(0, length);
                    if (Execute(frame, out byte[] answer))
                    {
                        stream.Write(new byte[] { 0x00, 0x01, frame[2] }.Concat(answer).ToArray());
                    }
                }
            }
        }
        catch (IOException) { }
    }

    private bool Execute(byte[] frame, out byte[] answer)
    {
        answer = Array.Empty<byte>();
        lock (FrameLengths)
        {
            Chip chip = Chip.Load(Address);
            switch (frame[2])
            {
                case 0x01:
                    return chip.Image != null;
                case 0x02:
                case 0x03:
                    _programming = frame[2] == 0x02;
                    return true;
                case 0x04:
                    if (chip.Signature != null)
                    {
                        answer = frame.Skip(3).Concat(Convert.FromHexString(chip.Signature)).ToArray();
                    }
                    return true;
                case 0x05:
                    _eeprom = frame[3] == 0x01;
                    return true;
                case 0x06:
                    if (_programming && _eeprom)
                    {
                        chip.HomeId = Convert.ToHexString(frame, 4, 4);
                        chip.Save(Address);
                    }
                    return _programming && _eeprom;
            }
            return false;
        }
    }

    public void Dispose() => _listener.Stop();
}
