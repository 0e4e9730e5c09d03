/*
 * Shows one end point of a device view as a list row. The view, edit and delete controls appear
 * according to the view's RuntimeMode and ConfigMode and to whether the end point is the root. The
 * row subscribes to the device view's PropertyChanged and re-raises only the properties that
 * depend on the changed mode. Edit opens a modal DeviceEndPointWindow owned by the main window,
 * and delete goes through the manager's device view actions using the end point id.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using EmulatorFrontendWpf.Manager;
using EmulatorFrontendWpf.ViewModels;
using EmulatorFrontendWpf.Windows;

namespace EmulatorFrontendWpf.Controls
{
    public partial class DeviceEndPointListItem : INotifyPropertyChanged
    {
        private DeviceView deviceView;
        private EndPointViewModel endPointView;

        #region construction/configuration
        /// <summary>
        /// Both properties are assigned before InitializeComponent, so the bindings created while
        /// the markup loads already find values.
        /// </summary>
        public DeviceEndPointListItem(DeviceView deviceView, EndPointViewModel endPointView)
        {
            this.DeviceView = deviceView;
            this.EndPointView = endPointView;
            InitializeComponent();
        }
        #endregion construction/configuration

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }

        #region private properties
        /// <summary>
        /// Each assignment adds another PropertyChanged subscription on the given view; this class
        /// never removes it.
        /// </summary>
        private DeviceView DeviceView
        {
            get
            {
                return deviceView;
            }
            set
            {
                deviceView = value;
                OnPropertyChanged(nameof(ViewVisibility));
                OnPropertyChanged(nameof(EditVisibility));
                deviceView.PropertyChanged += OnDeviceViewChanged;
            }
        }
        #endregion private properties

        #region public properties
        public EndPointViewModel EndPointView
        {
            get
            {
                return endPointView;
            }
            set
            {
                endPointView = value;
                OnPropertyChanged(nameof(EndPointView));
                OnPropertyChanged(nameof(DeleteVisibility));
            }
        }

        /// <summary>
        /// The root end point can never be deleted, and other end points only in config mode.
        /// </summary>
        public bool DeleteEnabled { get { return !EndPointView.IsRootDevice && this.DeviceView.ConfigMode; } }

        public Visibility ViewVisibility
        {
            get
            {
                if (this.DeviceView.RuntimeMode) { return Visibility.Visible; }
                return Visibility.Collapsed;
            }
        }
        public Visibility EditVisibility
        {
            get
            {
                if (this.DeviceView.ConfigMode) { return Visibility.Visible; }
                return Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Depends only on root versus non-root; whether the button is enabled is handled
        /// separately by DeleteEnabled.
        /// </summary>
        public Visibility DeleteVisibility
        {
            get
            {
                if (!EndPointView.IsRootDevice) { return Visibility.Visible; }
                return Visibility.Collapsed;
            }
        }
        #endregion public properties

        #region event handlers
        #region device view
        /// <summary>
        /// RuntimeMode refreshes ViewVisibility, and ConfigMode refreshes EditVisibility and
        /// DeleteEnabled; other property names are ignored.
        /// </summary>
        private void OnDeviceViewChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(DeviceView.RuntimeMode):
                    OnPropertyChanged(nameof(ViewVisibility));
                    break;
                case nameof(DeviceView.ConfigMode):
                    OnPropertyChanged(nameof(EditVisibility));
                    OnPropertyChanged(nameof(DeleteEnabled));
                    break;
            }
        }
        #endregion device view

        private void EditButton_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks until the window closes.
            DeviceEndPointWindow dialog = new DeviceEndPointWindow(this.DeviceView, this.EndPointView.EndPointConfig);
            dialog.Owner = EmulatorFrontendManager.Instance.MainWindow;
            dialog.ShowDialog();
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            EmulatorFrontendManager.Instance.Actions.DeviceViewActions.RemoveEndPoint(this.DeviceView, this.EndPointView.EndPointConfig.EndPointId);
        }
        #endregion event handlers
    }
}
