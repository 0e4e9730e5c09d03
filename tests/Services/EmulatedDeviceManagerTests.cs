/*
 * Checks EmulatedDeviceManager against an EmulatedDeviceHost running in process. A device with one
 * library connects and is registered on the host under its number, and a request shows up there as
 * a call text. A reset empties the host's devices, and a device with an empty library array fails
 * to connect.
 */
using System.Collections.Generic;
using StandIns;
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
            using var host = new EmulatedDeviceHost();
            var manager = new EmulatedDeviceManager(new[] { host.Address });

            manager.InitDevices(new List<UnknownDevice> { new UnknownDevice(1, null, new[] { Libraries.DoorLock }, ChipSeries.Default, InterfaceTypes.HTTP, "EU", DevKits.Default, null, null) });
            Assert.True(manager.ConnectDevices(new[] { 1 }));
            Assert.Equal("DoorLock", host.Devices[1]);
            manager.SendRequest(1, "SendNif", 2);
            Assert.Equal(new[] { "SendNif(2)" }, host.Calls[1]);
            manager.ResetConfiguredState();
            Assert.Empty(host.Devices);
            var noLibrary = new UnknownDevice(2, null, new Libraries[0], ChipSeries.Default, InterfaceTypes.HTTP, "EU", DevKits.Default, null, null);
            // The text form gives the number, an empty part, Default and None.
            Assert.Equal("<2, , Default, None>", noLibrary.ToString());
            manager.InitDevices(new List<UnknownDevice> { noLibrary });
            Assert.False(manager.ConnectDevices(new[] { 2 }));
        }
    }
}
