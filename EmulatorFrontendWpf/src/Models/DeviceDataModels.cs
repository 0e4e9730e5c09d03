/*
 * Version tag base class that every serialized device model inherits, plus a container with two
 * observable lists separating template device models from currently open ones so bound views track
 * additions and removals.
 */
using System;
using System.Collections.ObjectModel;
using JsonRPC.Shared.Models.EmulatedDevice;
using EmulatorFrontendWpf.ViewModels;
using JsonRPC.Shared.Classes;

namespace EmulatorFrontendWpf.Models
{
    public class DeviceDataModelVersioning
    {
        public string ObjectType { get; set; } = "DeviceDataModel";
        public Version ObjectTypeVersion { get; set; } = new Version(0, 0, 0, 0);
    }

    public class DeviceDataModels
    {
        public ObservableCollection<DeviceDataModel> DeviceDataModelsTemplates { get; set; } = new ObservableCollection<DeviceDataModel>();
        public ObservableCollection<DeviceDataModel> DeviceDataModelsOpen { get; set; } = new ObservableCollection<DeviceDataModel>();
    }
}
