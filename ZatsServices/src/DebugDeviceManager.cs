/*
 * Builds and keeps a table of text-protocol debug devices, keyed by number, from a pool of
 * available hosts. InitDevices pairs each required alias with a host and removes both from their
 * lists. It creates a TCP device when the host name parses as an IP address, and a serial device
 * otherwise. Lookups and finalization lock on the instance, but InitDevices adds devices without
 * that lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZWave;
using ZWave.Enums;
using ZWave.Layers;
using ZWave.Layers.Application;
using ZWave.TextApplication;
using ZWave.Layers.Transport;

namespace Zats.Services
{
    [Serializable]
    public class DebugDeviceManager : DeviceManagerBase
    {
        /// <summary>
        /// Keys are the numbers from the required list; Add throws if a number is initialised again
        /// before FinalizeDevice removes it.
        /// </summary>
        private SortedList<int, TextDevice> _devices = new SortedList<int, TextDevice>();
        public DebugDeviceManager()
        {
            // Both layers share the base SessionLayer and differ only in transport.
            this.ApplicationLayer = new TextApplicationLayer(this.SessionLayer, new TextFrameLayer(), new SerialPortTransportLayer());
            this.TcpApplicationLayer = new TextApplicationLayer(this.SessionLayer, new TextFrameLayer(), new TcpClientTransportLayer());
        }

        public TextApplicationLayer ApplicationLayer { get; set; }
        public TextApplicationLayer TcpApplicationLayer { get; set; }

        public void FinalizeDevice(int number)
        {
            lock (this)
            {
                if (_devices.ContainsKey(number))
                {
                    TextDevice device = _devices[number];
                    device.Dispose();
                    _devices.Remove(number);
                }
            }
        }
        public TextDevice GetDevice(Alias alias)
        {
            lock (this)
            {
                return this._devices.Keys.Contains(alias.Value) ? this._devices[alias.Value] : null;
            }

        }
        public TextDevice GetDevice(int number)
        {
            lock (this)
            {
                return this._devices.Keys.Contains(number) ? this._devices[number] : null;
            }
        }

        public void ConnectDevices(int[] devicesNumbers)
        {
            foreach (int number in devicesNumbers)
            {
                TextDevice device = GetDevice(number);
                try
                {
                    // GetDevice returns null for unknown numbers, so those are skipped.
                    device?.Connect(); 
                }
                catch (KeyNotFoundException) { }
            }
        }//ConnectDevices

        public void InitDevices(List<DeviceHost> available, InterfaceTypes iftype, SortedList<int, string> required)
        {
            //across all devices
            if(required.Count > 0)
            {
                var types = available.Where(deviceHost => deviceHost.SType == iftype && !string.IsNullOrEmpty(deviceHost.SName));

                // ToArray takes a snapshot, because required is modified inside the loop.
                foreach (var device in required.ToArray())
                {
                    DeviceHost selected = types.FirstOrDefault(dh => dh.Alias == device.Value);
                    // If no host carries the alias, any host of this type with an empty alias is
                    // taken instead.
                    if (selected == null) selected = types.FirstOrDefault(dh => string.IsNullOrEmpty(dh.Alias));
                    if (selected != null)
                    {
                        // Removing the host and the entry stops a later entry, or the COM pass,
                        // from reusing the host or retrying a satisfied entry.
                        available.Remove(selected);
                        required.Remove(device.Key);
                        var name = selected.SName;
                        TextDevice textDevice = null;
                        if (Uri.TryCreate(string.Format("http://{0}", selected.SName), UriKind.Absolute, out Uri uri) && 
                            System.Net.IPAddress.TryParse(uri.Host, out System.Net.IPAddress ipAddress))
                        {
                            textDevice = this.TcpApplicationLayer.CreateTextDevice();
                            textDevice.RequestEndOfLine = "\r";
                            textDevice.ResponseEndOfLine = "\r";
                            textDevice.DataSource = new SocketDataSource(ipAddress.ToString(), uri.Port, null, selected.Alias);
                        } 
                        else
                        {
                            textDevice = this.ApplicationLayer.CreateTextDevice();
                            textDevice.DataSource = new SerialPortDataSource(name, BaudRates._115200);
                        }

                        _devices.Add(device.Key, textDevice);
                    }
                }
            }
        }

        public void InitDevices(List<DeviceHost> available, SortedList<int, string> required)
        {
            // TCP hosts are matched first, so the COM pass sees only the entries still unmatched.
            this.InitDevices(available, InterfaceTypes.TCP, required);
            this.InitDevices(available, InterfaceTypes.COM, required);
        }

        public void FinalizeDevices()
        {
            // Keys are copied because FinalizeDevice removes entries during the loop.
            int[] keys = _devices.Keys.ToArray();
            foreach (int deviceNumber in keys) FinalizeDevice(deviceNumber);
        }

    }//DebugDeviceManager
}//namespace Zats.Services
