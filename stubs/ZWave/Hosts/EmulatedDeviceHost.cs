// Stand-in for the emulated-device host (a server) that EmulatedDeviceManager calls over HTTP: its slots and libraries are settings; it keeps the devices it took and the method calls sent to each.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Threading;

namespace StandIns
{
    /// <summary>
    /// Listens on http://127.0.0.1:ZATS_DEVICE_HOST_PORT/ (default 47804) with ZATS_DEVICE_HOST_SLOTS device slots
    /// (default 2) for the libraries ZATS_DEVICE_HOST_LIBRARIES (comma-separated, default
    /// "ControllerStaticLib,EndDeviceLib,DoorLock"). GET /api/devices: the free slots and the libraries; POST
    /// /api/devices/ {"&lt;id&gt;":"&lt;library&gt;",...}: takes each device it has a free slot and the library for and
    /// answers those it took; PUT /api/devices/&lt;id&gt; {"MethodName":...,"Params":[...]}: keeps the call for a device it
    /// took (404 for another); DELETE /api/devices: frees all slots.
    /// </summary>
    public sealed class EmulatedDeviceHost : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly int _slots = int.Parse(Setting("ZATS_DEVICE_HOST_SLOTS", "2"));
        private readonly string[] _libraries = Setting("ZATS_DEVICE_HOST_LIBRARIES", "ControllerStaticLib,EndDeviceLib,DoorLock").Split(',');
        /// <summary>
        /// host:port, as EmulatedDeviceManager is given its hosts.
        /// </summary>
        public string Address { get; } = "127.0.0.1:" + Setting("ZATS_DEVICE_HOST_PORT", "47804");
        /// <summary>
        /// The devices taken (id, library) and the calls each was sent ("Method(param, ...)").
        /// </summary>
        public Dictionary<int, string> Devices { get; } = new Dictionary<int, string>();
        public Dictionary<int, List<string>> Calls { get; } = new Dictionary<int, List<string>>();

        private static string Setting(string name, string value) => Environment.GetEnvironmentVariable(name) ?? value;

        public EmulatedDeviceHost()
        {
            _listener.Prefixes.Add($"http://{Address}/");
            _listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        Handle(_listener.GetContext());
                    }
                }
                catch (Exception) { } // stopped
            }) { IsBackground = true }.Start();
        }

        private void Handle(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath.TrimEnd('/');
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            object answer = null;
            context.Response.StatusCode = 200;
            lock (Devices)
            {
                switch (context.Request.HttpMethod)
                {
                    case "GET" when path == "/api/devices":
                        answer = new Dictionary<string, object> { ["connectedDevicesCount"] = _slots - Devices.Count, ["supportedLibraries"] = _libraries };
                        break;
                    case "POST" when path == "/api/devices":
                        Dictionary<int, string> taken = new Dictionary<int, string>();
                        foreach (var (id, library) in JsonSerializer.Deserialize<Dictionary<int, string>>(body))
                        {
                            if (Devices.Count < _slots && _libraries.Contains(library) && Devices.TryAdd(id, library))
                            {
                                Calls[id] = new List<string>();
                                taken[id] = library;
                            }
                        }
                        answer = taken;
                        break;
                    case "PUT" when path.StartsWith("/api/devices/") && int.TryParse(path.Substring("/api/devices/".Length), out int device) && Devices.ContainsKey(device):
                        JsonElement call = JsonDocument.Parse(body).RootElement;
                        Calls[device].Add($"{call.GetProperty("MethodName").GetString()}({string.Join(", ", call.GetProperty("Params").EnumerateArray().Select(p => p.GetRawText()))})");
                        break;
                    case "DELETE" when path == "/api/devices":
                        Devices.Clear();
                        Calls.Clear();
                        break;
                    default:
                        context.Response.StatusCode = 404;
                        break;
                }
            }
            if (answer != null)
            {
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(JsonSerializer.SerializeToUtf8Bytes(answer));
            }
            context.Response.Close();
        }

        public void Dispose() => _listener.Close();
    }
}
