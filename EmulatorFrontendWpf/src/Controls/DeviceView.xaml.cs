/*
 * DeviceView is a device tab that acts as its own DataContext, so the XAML binds straight to the
 * mode, network and visibility properties, which are computed from DeviceDataModel. The
 * constructor fills the RF region and serial device lists from EmulatorFrontendManager. It also
 * hands the view to DeviceViewUtils and subscribes to the model's change events. Each button
 * handler and each model change is passed on to DeviceViewActions. The computed properties have no
 * backing fields, so the UI sees new values only when OnPropertyChanged is raised with their
 * names.
 */
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using EmulatorFrontendWpf.Manager;
using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.Utils;

namespace EmulatorFrontendWpf.Controls
{
    /// <summary>
    /// The tab of one device model: serial device and RF region, the buttons that drive the back
    /// end, and the role/device type and command class tabs.
    /// </summary>
    public partial class DeviceView : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Set once in the constructor; every computed property and every button handler reads this
        /// model.
        /// </summary>
        public DeviceDataModel DeviceDataModel { get; }

        public bool ConfigMode => DeviceDataModel.ConfigurationMode;
        /// <summary>
        /// Runtime mode means the model reports a connection. Configuration mode is read from a
        /// separate model flag, so the two are not forced to be opposites.
        /// </summary>
        public bool RuntimeMode => DeviceDataModel.Connected;

        public string OperatingModeString => RuntimeMode ? "Running on " + DeviceDataModel.ComPort : "Configuration";

        /// <summary>
        /// Empty unless the device is connected and NodeIds is set. HomeId uses "X8", so HomeId 3
        /// with NodeId 5 gives "Home ID: 00000003   Node ID: 5".
        /// </summary>
        public string NetworkDataString => DeviceDataModel.NodeIds == null || !RuntimeMode
            ? ""
            : "Home ID: " + DeviceDataModel.NodeIds.HomeId.ToString("X8") + "   Node ID: " + DeviceDataModel.NodeIds.NodeId;

        /// <summary>
        /// Wake Up only for a connected device whose root supports the Wake Up command class.
        /// </summary>
        public Visibility WakeUpButtonVisibility =>
            RuntimeMode && DeviceDataModel.IsCommandClassSelectedOnRoot(EmulatorFrontendWpf.CommandClasses.WakeUp.CommandClass.Id) ? Visibility.Visible : Visibility.Collapsed;

        public event PropertyChangedEventHandler PropertyChanged;

        public DeviceView(DeviceDataModel deviceDataModel)
        {
            DeviceDataModel = deviceDataModel;
            // InitializeComponent must run before the named combo boxes below are touched. Setting
            // DataContext to this makes the XAML bindings resolve against this view's properties.
            InitializeComponent();
            DataContext = this;

            RfRegionComboBox.ItemsSource = EmulatorFrontendManager.Instance.AvailableRfRegions.Select(r => r.ToString()).ToList();
            if (string.IsNullOrEmpty(DeviceDataModel.RfRegion))
            {
                // Only a model with no region gets the first entry preselected.
                RfRegionComboBox.SelectedIndex = 0;
            }
            UpdateSerialDevicesComboBinding();

            DeviceViewUtils.GetDeviceView(this);
            DeviceViewUtils.GetCommandClassViews(this);

            // BeginInvoke queues the handling on the UI thread without waiting, so the model can
            // raise changes from any thread and the actions run after the raising code returns.
            DeviceDataModel.PropertyChanged += (sender, e) =>
                Dispatcher.BeginInvoke(() => EmulatorFrontendManager.Instance.Actions.DeviceViewActions.OnDeviceDataModelChanges(this, e.PropertyName));
        }

        /// <summary>
        /// CallerMemberName fills in the calling member's name when no name is given.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public TabItem GetTabItemByName(string name)
        {
            // Items that are not TabItems are skipped; returns null when no tab has that name.
            return DeviceTabControl.Items.OfType<TabItem>().FirstOrDefault(tab => tab.Name == name);
        }

        /// <summary>
        /// Shows the serial devices last reported by the back end, keeping this device's port.
        /// </summary>
        public void UpdateSerialDevicesComboBinding()
        {
            // The filter keeps the selectable devices plus the one this model already uses, even
            // when that one is not selectable. SelectedValue is set after ItemsSource so the
            // current port stays selected in the new list.
            string comPort = DeviceDataModel.ComPort;
            SerialDevicesComboBox.ItemsSource = EmulatorFrontendManager.Instance.SerialDevices
                .Where(sd => sd.IsSelectable || sd.SName == comPort).ToList();
            SerialDevicesComboBox.SelectedValue = comPort;
        }

        /// <summary>
        /// Each handler passes this view's model to the matching action; only AddCommandClass
        /// passes the view itself.
        /// </summary>
        private void RefreshButton_Click(object sender, RoutedEventArgs e) =>
            EmulatorFrontendManager.Instance.Actions.DeviceViewActions.RefreshClick(DeviceDataModel);

        private void ConnectButton_Click(object sender, RoutedEventArgs e) =>
            EmulatorFrontendManager.Instance.Actions.DeviceViewActions.ConnectClick(DeviceDataModel);

        private void DisconnectButton_Click(object sender, RoutedEventArgs e) =>
            EmulatorFrontendManager.Instance.Actions.DeviceViewActions.DisconnectClick(DeviceDataModel);

        private void LearnButton_Click(object sender, RoutedEventArgs e) =>
            EmulatorFrontendManager.Instance.Actions.DeviceViewActions.LearnClick(DeviceDataModel);

        private void ResetButton_Click(object sender, RoutedEventArgs e) =>
            EmulatorFrontendManager.Instance.Actions.DeviceViewActions.ResetClick(DeviceDataModel);

        private void SendNifButton_Click(object sender, RoutedEventArgs e) =>
            EmulatorFrontendManager.Instance.Actions.DeviceViewActions.SendNIFClick(DeviceDataModel);

        private void WakeUpButton_Click(object sender, RoutedEventArgs e) =>
            EmulatorFrontendManager.Instance.Actions.DeviceViewActions.WakeupClick(DeviceDataModel);

        private void AddCommandClassButton_Click(object sender, RoutedEventArgs e) =>
            EmulatorFrontendManager.Instance.Actions.DeviceViewActions.AddCommandClass(this);
    }
}
