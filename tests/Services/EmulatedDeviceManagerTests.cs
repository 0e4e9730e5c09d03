using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;
using Zats.Services;
using ZWave.Enums;

namespace Tests.Services
{
    public class EmulatedDeviceManagerTests
    {
        [Fact]
        public void RemoteHost_InitConnectRequestReset()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using var host = new HttpListener();
            host.Prefixes.Add($"http://127.0.0.1:{port}/");
            host.Start();
            var requests = new List<string>();
            new Thread(() =>
            {
                while (host.IsListening)
                {
                    HttpListenerContext context;
                    try { context = host.GetContext(); } catch (HttpListenerException) { return; }
                    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    lock (requests) requests.Add($"{context.Request.HttpMethod} {context.Request.Url.AbsolutePath} {body}");
                    string answer = context.Request.HttpMethod == "GET" ? "{\"connectedDevicesCount\":2,\"supportedLibraries\":[\"ControllerStaticLib\",\"DoorLock\"]}" : body;
                    byte[] bytes = System.Text.Encoding.UTF8.GetBytes(answer);
                    context.Response.OutputStream.Write(bytes);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
            var manager = new EmulatedDeviceManager(new[] { $"127.0.0.1:{port}" });

            manager.InitDevices(new List<UnknownDevice> { new UnknownDevice(1, null, new[] { Libraries.DoorLock }, ChipSeries.Default, InterfaceTypes.HTTP, "EU", DevKits.Default, null, null) });
            Assert.True(manager.ConnectDevices(new[] { 1 }));
            manager.SendRequest(1, "SendNif", 2);
            manager.ResetConfiguredState();

            Assert.Equal(new[] { "GET /api/devices ", "POST /api/devices/ {\"1\":\"DoorLock\"}", "PUT /api/devices/1 {\"MethodName\":\"SendNif\",\"Params\":[2]}", "DELETE /api/devices " }, requests);
        }
    }
}
