/*
 * Edits the settings of an emulated device's root or of one of its end points: the name, the
 * security schemes, the CRC16, transport service and supervision flags, and the device type. The
 * getters read these values straight from the controls. After construction, one of the three
 * Configure overloads sets the mode: no argument for a new device, a device for a new end point,
 * or a device plus an end point config for editing. Picking a device type selects its generic and
 * specific bytes. Picking a generic type rebuilds the specific list. Each selection raises
 * PropertyChanged for the validation texts and ConfigurationValid so that bindings refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using EmulatorFrontendWpf.Manager;
using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.Utils;
using JsonRPC.Shared.Models.EmulatedDevice;
using ZWave.Enums;

namespace EmulatorFrontendWpf.Controls
{
    public partial class DeviceEndPoint : INotifyPropertyChanged
    {
        /// <summary>
        /// DeviceCreate shows the name row and the root rows, RootEdit shows only the root rows,
        /// and both end point modes collapse them.
        /// </summary>
        public enum Mode { DeviceCreate, RootEdit, EndPointCreate, EndPointEdit }

        /// <summary>
        /// Read from the manager singleton on every access and used both as the list item sources
        /// and for lookups by byte.
        /// </summary>
        private static DeviceTypeList DeviceTypeList { get { return EmulatorFrontendManager.Instance.DeviceTypeList; } }
        private DeviceDataModel device;
        private EndPointConfig endPoint;
        private DeviceEndPoint.Mode operationMode;
        private byte endPointId;

        #region properties
        /// <summary>
        /// Both EditEnabled and RootEditEnabled read Device, so the setter announces them.
        /// </summary>
        private DeviceDataModel Device
        {
            get { return device; }
            set
            {
                device = value;
                OnPropertyChanged(nameof(this.EditEnabled));
                OnPropertyChanged(nameof(this.RootEditEnabled));
            }
        }

        /// <summary>
        /// Setting the config also copies its EndPointId, so the id string refreshes; the setter
        /// reads from the value it is given.
        /// </summary>
        private EndPointConfig EndPoint
        {
            get { return endPoint; }
            set
            {
                endPoint = value;
                this.EndPointId = endPoint.EndPointId;
            }
        }

        /// <summary>
        /// The two visibility properties are computed from the mode, so they are raised here.
        /// </summary>
        public Mode OperationMode
        {
            get { return operationMode; }
            set
            {
                operationMode = value;
                OnPropertyChanged(nameof(this.DeviceNameVisibility));
                OnPropertyChanged(nameof(this.RootRowsVisibility));
            }
        }

        /// <summary>
        /// Only EndPointIdString is raised; Configure(device, endPoint) raises IsRootDevice itself.
        /// </summary>
        public byte EndPointId
        {
            get { return endPointId; }
            set
            {
                endPointId = value;
                OnPropertyChanged(nameof(this.EndPointIdString));
            }
        }

        /// <summary>
        /// End point 0 is the root.
        /// </summary>
        public bool IsRootDevice { get { return this.EndPointId == 0; } }
        /// <summary>
        /// With no device, as when creating a new device, editing is allowed; otherwise it follows
        /// the device's ConfigurationMode.
        /// </summary>
        public bool EditEnabled
        {
            get
            {
                if (Device == null) { return true; }
                return Device.ConfigurationMode;
            }
        }
        public bool RootEditEnabled { get { return IsRootDevice && EditEnabled; } }
        public string DeviceName { get { return deviceName.Text; } }
        /// <summary>
        /// Builds a new list on every call in the fixed order S0, S2 unauthenticated, S2
        /// authenticated, S2 access, adding one entry for each checked box.
        /// </summary>
        public List<SecuritySchemes> SecuritySchemes
        {
            get
            {
                List<SecuritySchemes> schemes = new List<SecuritySchemes>();
                if (schemeS0.IsChecked.Value) { schemes.Add(ZWave.Enums.SecuritySchemes.S0); }
                if (schemeS2Unauthenticated.IsChecked.Value) { schemes.Add(ZWave.Enums.SecuritySchemes.S2_UNAUTHENTICATED); }
                if (schemeS2Authenticated.IsChecked.Value) { schemes.Add(ZWave.Enums.SecuritySchemes.S2_AUTHENTICATED); }
                if (schemeS2Access.IsChecked.Value) { schemes.Add(ZWave.Enums.SecuritySchemes.S2_ACCESS); }
                return schemes;
            }
        }
        public bool Crc16Support { get { return crc16Support.IsChecked.Value; } }
        public bool TransportServiceSupport { get { return transportServiceSupport.IsChecked.Value; } }
        /// <summary>
        /// Casts the selected item, so it needs a selection; ConfigurationValid checks for one.
        /// </summary>
        public byte GenericDeviceClass { get { return ((GenericDeviceType)this.genericDeviceTypes.SelectedItem).Byte; } }
        public byte SpecificDeviceClass { get { return ((SpecificDeviceType)this.specificDeviceTypes.SelectedItem).Byte; } }
        public bool SupervisionSupport { get { return supervisionSupport.IsChecked.Value; } }
        public int ZWavePlusVersion { get { return ((DeviceType)this.deviceTypes.SelectedItem).ZWavePlusVersion; } }
        /// <summary>
        /// The root also needs a valid name, while end points need only their generic and specific
        /// types.
        /// </summary>
        public bool ConfigurationValid
        {
            get
            {
                if (IsRootDevice)
                {
                    return GenericDeviceTypeValid &&
                        SpecificDeviceTypeValid &&
                        DeviceNameValid;
                }
                else
                {
                    return GenericDeviceTypeValid && SpecificDeviceTypeValid;
                }
            }
        }
        private bool GenericDeviceTypeValid { get { return this.genericDeviceTypes.SelectedItem != null; } }
        private bool SpecificDeviceTypeValid { get { return this.specificDeviceTypes.SelectedItem != null; } }
        /// <summary>
        /// The name must be non-empty and either unused by other models or equal to the current
        /// device's name. For example, when editing device "A" the name "A" is reported as used but
        /// still passes through IsCurrentDeviceName.
        /// </summary>
        private bool DeviceNameValid { get { return !string.IsNullOrEmpty(DeviceName) && (!EmulatorFrontendManager.Instance.DeviceModelNameUsed(DeviceName) || IsCurrentDeviceName); } }
        private bool IsCurrentDeviceName
        {
            get
            {
                if (Device == null) { return false; }
                return DeviceName == Device.Name;
            }
        }
        #region visibility
        public Visibility DeviceNameVisibility
        {
            get
            {
                switch (OperationMode)
                {
                    case Mode.DeviceCreate:
                        return Visibility.Visible;
                    default:
                        return Visibility.Collapsed;
                }
            }
        }

        public Visibility RootRowsVisibility
        {
            get
            {
                switch (OperationMode)
                {
                    case Mode.DeviceCreate:
                    case Mode.RootEdit:
                        return Visibility.Visible;
                    default:
                        return Visibility.Collapsed;
                }
            }
        }
        #endregion visibility

        /// <summary>
        /// For example, id 0 gives "0x00 (Root)" and id 3 gives "0x03".
        /// </summary>
        public string EndPointIdString { get { return "0x" + EndPointId.ToString("X2") + (IsRootDevice ? " (Root)" : ""); } }
        public string ValidationGenericDT { get { if (!GenericDeviceTypeValid) { return "Missing!"; } return ""; } }
        public string ValidationSpecificDT { get { if (!SpecificDeviceTypeValid) { return "Missing!"; } return ""; } }
        /// <summary>
        /// A non-empty name that fails validation must be taken by another model, so that message
        /// is chosen first.
        /// </summary>
        public string ValidationDeviceName
        {
            get
            {
                if (!DeviceNameValid)
                {
                    if (!string.IsNullOrEmpty(this.DeviceName)) { return "Already in use!"; }
                    return "Missing!";
                }
                return "";
            }
        }
        #endregion properties

        #region construction/configuration
        /// <summary>
        /// The device types are grouped by ZWavePlusVersionNameLong. The handlers are attached only
        /// after the sources and the empty selections are set, so this setup does not run them.
        /// </summary>
        public DeviceEndPoint()
        {
            InitializeComponent();

            ListCollectionView deviceTypeView = new ListCollectionView(DeviceTypeList.DeviceTypeListing);
            deviceTypeView.GroupDescriptions.Add(new PropertyGroupDescription(nameof(DeviceType.ZWavePlusVersionNameLong)));
            this.deviceTypes.ItemsSource = deviceTypeView;
            this.deviceTypes.SelectedIndex = -1;

            ListCollectionView genericDeviceView = new ListCollectionView(DeviceTypeList.GenericDeviceTypeListing);
            this.genericDeviceTypes.ItemsSource = genericDeviceView;
            this.genericDeviceTypes.SelectedIndex = -1;

            this.deviceTypes.SelectionChanged += this.DeviceTypeSelected;
            this.genericDeviceTypes.SelectionChanged += this.GenericDeviceTypeSelected;
            this.specificDeviceTypes.SelectionChanged += this.SpecificDeviceTypeSelected;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string propertyName = null) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }

        /// <summary>
        /// Defaults for a new device: root id 0, with S0, both S2 authentication levels,
        /// supervision and transport service checked. S2 access and CRC16 keep their current state.
        /// </summary>
        public void Configure()
        {
            OperationMode = Mode.DeviceCreate;
            EndPointId = 0;
            this.schemeS0.IsChecked = true;
            this.schemeS2Unauthenticated.IsChecked = true;
            this.schemeS2Authenticated.IsChecked = true;
            this.supervisionSupport.IsChecked = true;
            this.transportServiceSupport.IsChecked = true;
        }
        /// <summary>
        /// The endPoint field stays null here, so SetDeviceData asks the device for a new end point
        /// id after copying the device-wide settings.
        /// </summary>
        public void Configure(DeviceDataModel device)
        {
            OperationMode = Mode.EndPointCreate;
            Device = device;
            this.SetDeviceData();
            this.supervisionSupport.IsChecked = true;
        }
        /// <summary>
        /// Device and EndPoint are set before OperationMode because the mode derives from
        /// IsRootDevice, which reads the id copied from the config. SetDeviceData runs after
        /// EndPoint is set, so the stored id is kept.
        /// </summary>
        public void Configure(DeviceDataModel device, EndPointConfig endPoint)
        {
            Device = device;
            EndPoint = endPoint;
            OperationMode = IsRootDevice ? Mode.RootEdit : Mode.EndPointEdit;
            this.SetDeviceData();
            OnPropertyChanged(nameof(this.IsRootDevice));
            OnPropertyChanged(nameof(this.ValidationDeviceName));
            OnPropertyChanged(nameof(this.ConfigurationValid));
            if (endPoint != null)
            {
                // Looks up the type by the stored Z-Wave Plus version and the generic and specific
                // bytes.
                DeviceType deviceType = DeviceTypeList.GetDeviceTypeFromBytes(endPoint.ZWavePlusVersion,
                    endPoint.GenericDeviceClass, endPoint.SpecificDeviceClass);

                // For classic types the type and then the stored generic and specific bytes are
                // selected while the handler is detached, so it does not overwrite them with the
                // type's default bytes; the selection below then changes nothing.
                if (deviceType.IsClassic)
                {
                    this.deviceTypes.SelectionChanged -= this.DeviceTypeSelected;
                    this.deviceTypes.SelectedItem = deviceType;
                    SetClassicTypes(endPoint.GenericDeviceClass, endPoint.SpecificDeviceClass);
                    this.deviceTypes.SelectionChanged += this.DeviceTypeSelected;
                }
                // For a non-classic type this selection runs DeviceTypeSelected, which disables
                // both class lists and selects the type's own bytes.
                this.deviceTypes.SelectedItem = deviceType;
                this.supervisionSupport.IsChecked = endPoint.SupervisionSupport;
            }
        }

        /// <summary>
        /// Requires Device to be set. It copies the device-level security and transport flags into
        /// the checkboxes and assigns a new id only when no end point config is loaded.
        /// </summary>
        private void SetDeviceData()
        {
            this.deviceName.Text = Device.Name;
            this.schemeS0.IsChecked = Device.EmulatedDeviceConfig.SecuritySchemes.Contains(ZWave.Enums.SecuritySchemes.S0);
            this.schemeS2Unauthenticated.IsChecked = Device.EmulatedDeviceConfig.SecuritySchemes.Contains(ZWave.Enums.SecuritySchemes.S2_UNAUTHENTICATED);
            this.schemeS2Authenticated.IsChecked = Device.EmulatedDeviceConfig.SecuritySchemes.Contains(ZWave.Enums.SecuritySchemes.S2_AUTHENTICATED);
            this.schemeS2Access.IsChecked = Device.EmulatedDeviceConfig.SecuritySchemes.Contains(ZWave.Enums.SecuritySchemes.S2_ACCESS);
            this.crc16Support.IsChecked = Device.EmulatedDeviceConfig.Crc16Support;
            this.transportServiceSupport.IsChecked = Device.EmulatedDeviceConfig.TransportServiceSupport;

            if (this.endPoint == null)
            {
                this.EndPointId = Device.GetNewEndPointId();
            }
        }

        /// <summary>
        /// Selecting the generic type runs GenericDeviceTypeSelected, which rebuilds the specific
        /// list before the specific type is looked up within that generic. An unknown generic byte
        /// leaves both selections unchanged, and an unknown specific byte leaves the specific
        /// selection unchanged.
        /// </summary>
        private void SetClassicTypes(byte generic, byte specific)
        {
            GenericDeviceType? genericType = DeviceTypeList.GetGenericDeviceTypeFromByte(generic);
            if (genericType != null)
            {
                this.genericDeviceTypes.SelectedItem = genericType;
                SpecificDeviceType? specificType = DeviceTypeList.GetSpecificDeviceTypeFromByte(genericType, specific);
                if (specificType != null)
                { this.specificDeviceTypes.SelectedItem = specificType; }
            }
        }
        #endregion configuration

        #region event handlers
        /// <summary>
        /// Validity of the name depends on the text and on the names already in use, so both
        /// dependent properties are raised on every change.
        /// </summary>
        private void DeviceNameChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(nameof(this.ValidationDeviceName));
            OnPropertyChanged(nameof(this.ConfigurationValid));
        }

        /// <summary>
        /// The generic and specific lists can be edited only for classic types and only while
        /// editing is enabled. The type's default bytes are then selected through SetClassicTypes.
        /// </summary>
        private void DeviceTypeSelected(object sender, EventArgs e)
        {
            DeviceType? deviceType = this.deviceTypes.SelectedItem as DeviceType;
            if (deviceType != null)
            {
                this.genericDeviceTypes.IsEnabled = deviceType.IsClassic && this.EditEnabled;
                this.specificDeviceTypes.IsEnabled = deviceType.IsClassic && this.EditEnabled;
                this.SetClassicTypes(deviceType.Generic.Byte, deviceType.Specific.Byte);
            }
        }

        /// <summary>
        /// Each generic type supplies its own specific list, so a new view replaces the specific
        /// item source on every generic selection.
        /// </summary>
        private void GenericDeviceTypeSelected(object sender, EventArgs e)
        {
            this.specificDeviceTypes.ItemsSource = new ListCollectionView(((GenericDeviceType)this.genericDeviceTypes.SelectedItem).SpecificDeviceTypes);
            OnPropertyChanged(nameof(this.ValidationGenericDT));
            OnPropertyChanged(nameof(this.ConfigurationValid));
        }

        private void SpecificDeviceTypeSelected(object sender, EventArgs e)
        {
            OnPropertyChanged(nameof(this.ValidationSpecificDT));
            OnPropertyChanged(nameof(this.ConfigurationValid));
        }
        #endregion event handlers
    }
}
