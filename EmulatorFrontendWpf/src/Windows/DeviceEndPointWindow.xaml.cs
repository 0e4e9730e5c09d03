/*
 * Opens in one of three ways: with no DeviceView for a brand-new device, with a DeviceView alone
 * to add an end point, or with a DeviceView and an end point to edit that end point.
 * EndPointControl holds all inputs, and OkButtonClick only reads them once ConfigurationValid is
 * true. For a new device, OK writes nothing; the caller reads NewDeviceConfig after DialogResult
 * is true. Otherwise OK writes the root settings and the end point into the device model, turns on
 * Multi Channel on the root when that is required, refreshes the device view and saves the open
 * tabs.
 */
using System.Collections.Generic;
using System.Windows;
using EmulatorFrontendWpf.Controls;
using EmulatorFrontendWpf.Manager;
using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.Utils;
using JsonRPC.Shared.Models.EmulatedDevice;

namespace EmulatorFrontendWpf.Windows
{
    /// <summary>
    /// Adds an end point to a device, or shows and edits one (the root also holds the device's
    /// name and security settings). Changes are only possible while the device is not connected.
    /// </summary>
    public partial class DeviceEndPointWindow : Window
    {
        /// <summary>
        /// Null only in the new-device constructor; OkButtonClick uses that null to tell new-device
        /// mode apart.
        /// </summary>
        private readonly DeviceView deviceView;
        /// <summary>
        /// Null when adding, so OkButtonClick runs the Multi Channel step only for a new end point,
        /// not for an edit.
        /// </summary>
        private readonly EndPointConfig endPoint;

        /// <summary>
        /// Dereferences deviceView, so it can only be used when a DeviceView was given.
        /// </summary>
        private DeviceDataModel Device => deviceView.DeviceDataModel;

        /// <summary>
        /// A new device: its name and root end point (NewDeviceConfig gives the configuration).
        /// </summary>
        public DeviceEndPointWindow()
        {
            InitializeComponent();
            Title = "New Device";
            EndPointControl.Configure();
        }

        public DeviceEndPointWindow(DeviceView deviceView, EndPointConfig endPoint = null)
        {
            this.deviceView = deviceView;
            this.endPoint = endPoint;
            InitializeComponent();

            if (endPoint == null)
            {
                Title = "Add End Point";
                EndPointControl.Configure(Device);
            }
            else
            {
                // Id 0 is the root, so an end point with id 3 gets the title "End Point 3".
                Title = endPoint.EndPointId == 0 ? "Root Device" : "End Point " + endPoint.EndPointId;
                EndPointControl.Configure(Device, endPoint);
            }
            // OK follows the control's EditEnabled flag, so a dialog that cannot edit can only be
            // cancelled.
            OkButton.IsEnabled = EndPointControl.EditEnabled;
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            if (!EndPointControl.ConfigurationValid)
            {
                // The name requirement is added to the message only when the root is being edited
                // or created.
                EmulatorFrontendManager.Instance.MessageWindow.Setup("Please select a device type and the generic and specific device class" +
                    (EndPointControl.IsRootDevice ? ", and give the device a name that no other device has." : "."), MessageBoxButton.OK, this).ShowDialog();
                return;
            }

            // New-device mode stops here with nothing written; the caller builds the device from
            // NewDeviceConfig.
            if (deviceView == null)
            {
                DialogResult = true;
                return;
            }

            if (EndPointControl.IsRootDevice)
            {
                Device.EmulatedDeviceConfig.SecuritySchemes = EndPointControl.SecuritySchemes;
                Device.EmulatedDeviceConfig.Crc16Support = EndPointControl.Crc16Support;
                Device.EmulatedDeviceConfig.TransportServiceSupport = EndPointControl.TransportServiceSupport;
                // The tab header is renamed only when the name really changed; a view not hosted
                // in a TabItem passes a null header.
                if (Device.Name != EndPointControl.DeviceName)
                {
                    Device.Name = EndPointControl.DeviceName;
                    DeviceDataModelUtils.RenameTab((deviceView.Parent as System.Windows.Controls.TabItem)?.Header as DeviceTabHeader, Device);
                }
            }

            // A fresh config keyed by EndPointControl.EndPointId is passed with an empty command
            // class list whether the end point is added or edited.
            Device.AddOrUpdateEndPoint(new EndPointConfig(EndPointControl.EndPointId, EndPointControl.GenericDeviceClass, EndPointControl.SpecificDeviceClass,
                (byte)EndPointControl.ZWavePlusVersion, false, EndPointControl.SupervisionSupport, new List<CommandClassConfig>()));

            // A device with end points needs Multi Channel on its root.
            if (endPoint == null && Device.IsMultiChannelCommandClassRequired())
            {
                // Either the root or its Multi Channel model may be absent, and in that case the
                // step is skipped.
                var multiChannel = Device.Root?.GetCommandClassModel(CommandClasses.MultiChannel.CommandClass.Id);
                if (multiChannel != null && !multiChannel.Selected)
                {
                    multiChannel.Selected = true;
                }
            }

            // The lists are rebuilt from the changed model before the tabs are saved, and
            // DialogResult is set last because setting it closes the dialog.
            DeviceViewUtils.UpdateDeviceTypeList(deviceView);
            DeviceViewUtils.UpdateCommandClassList(deviceView);
            DeviceDataModelUtils.SaveOpenedDeviceTabs(EmulatorFrontendManager.Instance.DeviceDataModels);
            DialogResult = true;
        }

        /// <summary>
        /// The configuration of the device created in the dialog: its root end point and security.
        /// </summary>
        public EmulatedDeviceConfig NewDeviceConfig()
        {
            // Uses the same inputs as OkButtonClick, with the root fixed at id 0 and empty command
            // class support data; it is meant to be read after the dialog returned true.
            return new EmulatedDeviceConfig
            {
                EndPoints = new List<EndPointConfig>
                {
                    new EndPointConfig(0, EndPointControl.GenericDeviceClass, EndPointControl.SpecificDeviceClass, (byte)EndPointControl.ZWavePlusVersion,
                        false, EndPointControl.SupervisionSupport, new List<CommandClassConfig>())
                },
                CommandClassSupportData = new Dictionary<string, Zats.Services.CommandClassSupportData>(),
                SecuritySchemes = EndPointControl.SecuritySchemes,
                Crc16Support = EndPointControl.Crc16Support,
                TransportServiceSupport = EndPointControl.TransportServiceSupport,
            };
        }
    }
}
