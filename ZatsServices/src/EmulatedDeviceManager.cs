/*
 * Assigns numbered emulated devices to appliance hosts over HTTP and then drives them by device
 * number. InitDevices asks each host for its free capacity and supported libraries, then places
 * each required device on the first host with room for it. ConnectDevices, SendRequest and
 * ResetConfiguredState all read the shared _devices map that InitDevices fills, so InitDevices
 * must run first. One HttpClient serves every call, and each request blocks until it completes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.Text;
using ZWave.Enums;

namespace Zats.Services
{
    // Tracks the mapping between the device id and the hostId
    public class EmulatedDeviceManager : IEmulatedDeviceManager
    {
        private readonly HttpClient _client;
        private readonly string[] _applianceHosts;
        /// <summary>
        /// Built from the entry assembly's version number.
        /// </summary>
        private string UserAgent => $"zatstestconsole/{Assembly.GetEntryAssembly().GetName().Version.ToString()}";

        /// <summary>
        /// Keyed by device number; ResetConfiguredState empties it.
        /// </summary>
        private Dictionary<int, RemoteDevice> _devices = new Dictionary<int, RemoteDevice>();

        public EmulatedDeviceManager(string[] applianceHosts)
        {
            _applianceHosts = applianceHosts;
            _client = new HttpClient();
            _client.DefaultRequestHeaders.UserAgent.ParseAdd(UserAgent);
        }

        public void InitDevices(List<UnknownDevice> required)
        {
            // For example, numbers 1, 2, 2 give 2 distinct values against a count of 3, so this
            // throws. The caller's list is emptied as devices are placed.
            if (required.Select(req => req.Number).Distinct().Count() != required.Count)
            {
                throw new ArgumentException("At least two devices have the same numbers IDs");
            }

            var serialiser = new DataContractJsonSerializer(typeof(InitResponseData));
            List<HostConfiguration> hosts = new List<HostConfiguration>();

            foreach (var hostAddr in _applianceHosts)
            {
                // The Accept header lives on the shared client, so each request clears it before
                // adding its own.
                _client.DefaultRequestHeaders.Accept.Clear();
                _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                InitResponseData installInfo = null;
                // Blocking on .Result wraps an HTTP failure in an AggregateException.
                using (var responseStream = _client.GetStreamAsync($"http://{hostAddr}/api/devices").Result)
                {
                    installInfo = serialiser.ReadObject(responseStream) as InitResponseData;
                }

                if (installInfo != null)
                {
                    // A library name that Enum.TryParse rejects becomes 0 and is dropped, as is
                    // any name that parses to the zero value.
                    hosts.Add(new HostConfiguration { HostAddress = hostAddr, ConnectedDevicesCount = installInfo.ConnectedDevicesCount, SupportedLibraries = installInfo.SupportedLibraries.Select(lib => Enum.TryParse(lib, out Libraries res) ? res : 0).Where(lib => lib != 0).ToArray() });
                }
            }

            // If there is too little total capacity, it returns without placing any device. For
            // example, 3 devices against two hosts of capacity 1 each gives 3 > 2.
            if (required.Count > hosts.Select(config => config.ConnectedDevicesCount).Sum())
            {
                return;
            }

            bool applicationPicked = true;
            // First-fit on the head of the list. If no host can take the head device, the loop
            // ends and the rest stay unplaced, with no error.
            while (required.Count > 0 & applicationPicked)
            {
                var currentDevice = required.ElementAt(0);
                applicationPicked = false;
                foreach (var app in hosts)
                {
                    // Intersect yields distinct items, so a host matches only when it supports
                    // every library of a device that lists each library once.
                    if (app.ConnectedDevicesCount > 0 && currentDevice.Libraries.Intersect(app.SupportedLibraries).Count() == currentDevice.Libraries.Length)
                    {
                        // Throws if this number is already mapped from an earlier call that was
                        // not followed by a reset.
                        _devices.Add(
                            currentDevice.Number,
                            new RemoteDevice { HostAddress = app.HostAddress, DeviceId = currentDevice.Number, Libraries = currentDevice.Libraries }
                        );
                        // HostConfiguration is a class, so this lowers the capacity seen by the
                        // later iterations.
                        --app.ConnectedDevicesCount;
                        required.RemoveAt(0);
                        applicationPicked = true;
                        break;
                    }
                }
            }
        }

        // Makes the HTTP calls to the devices that need to be connected
        public bool ConnectDevices(int[] devicesNumbers)
        {
            // Numbers with no assigned host are skipped.
            var toConnect = _devices.Where(dev => devicesNumbers.Contains(dev.Key));
            Dictionary<string, Dictionary<int, string>> structure = new Dictionary<string, Dictionary<int, string>>();
            foreach (var dev in toConnect)
            {
                if (!structure.ContainsKey(dev.Value.HostAddress))
                {
                    structure.Add(dev.Value.HostAddress, new Dictionary<int, string>());
                }
                // For an empty Libraries array, FirstOrDefault gives the enum's zero value.
                structure[dev.Value.HostAddress].Add(dev.Value.DeviceId, dev.Value.Libraries.FirstOrDefault().ToString());
            }

            foreach (var hostData in structure)
            {
                // The simple dictionary format writes a plain JSON object such as {"1":"name"}.
                // The same serializer reads the reply.
                var serialiser = new DataContractJsonSerializer(typeof(Dictionary<int, string>), new DataContractJsonSerializerSettings
                {
                    UseSimpleDictionaryFormat = true
                });
                string jsonData = null;
                using (var memoryStream = new MemoryStream())
                {
                    serialiser.WriteObject(memoryStream, hostData.Value);
                    jsonData = Encoding.UTF8.GetString(memoryStream.ToArray());
                }

                _client.DefaultRequestHeaders.Accept.Clear();
                _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                var httpContent = new StringContent(jsonData, Encoding.UTF8, "application/json");
                using (var responseStream = _client.PostAsync($"http://{hostData.Key}/api/devices/", httpContent).Result.Content.ReadAsStreamAsync().Result)
                {
                    var modulesRes = serialiser.ReadObject(responseStream) as Dictionary<int, string>;
                    // Success needs the host to echo exactly the map it was sent. The first
                    // mismatch returns false, and later hosts are not posted.
                    if (!hostData.Value.ContentEquals(modulesRes))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        // Makes the http request to the host
        public void SendRequest(int deviceNo, string method, params object[] methodParams)
        {
            // Unassigned device numbers are ignored.
            if (_devices.ContainsKey(deviceNo))
            {
                var httpContent = new StringContent(ToJsonContent<CommandRequest>(new CommandRequest { MethodName = method, Params = methodParams }), Encoding.UTF8, "application/json");
                string url = $"http://{_devices[deviceNo].HostAddress}/api/devices/{deviceNo}";
                _client.DefaultRequestHeaders.Accept.Clear();
                _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                // The response status is not checked.
                _client.PutAsync(url, httpContent).Wait();
            }
        }

        public void ResetConfiguredState()
        {
            // Gets all of the hosts and makes a delete call to each
            foreach (var hostAddr in _devices.Values.Select(val => val.HostAddress).Distinct())
            {
                string url = $"http://{hostAddr}/api/devices";
                _client.DefaultRequestHeaders.Accept.Clear();
                _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                _client.DeleteAsync(url).Wait();
            }
            // Cleared even when the requests above fail to reach their hosts.
            _devices.Clear();
        }

        public void FinalizeDevices() => ResetConfiguredState();

        private string ToJsonContent<T>(T data)
        {
            var serialiser = new DataContractJsonSerializer(typeof(T));
            using (var memoryStream = new MemoryStream())
            {
                serialiser.WriteObject(memoryStream, data);
                return Encoding.UTF8.GetString(memoryStream.ToArray());
            }
        }
    }
}
