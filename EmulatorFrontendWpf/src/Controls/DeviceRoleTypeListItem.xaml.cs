/*
 * Shows a device view's role type as a list row whose EditEnabled follows the view's ConfigMode,
 * kept current by listening to the view's PropertyChanged.
 */
using System.Windows.Controls;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace EmulatorFrontendWpf.Controls
{
    public partial class DeviceRoleTypeListItem : INotifyPropertyChanged
    {
        private DeviceView deviceView;

        #region construction/configuration
        /// <summary>
        /// The view is set before InitializeComponent so that bindings made while loading see it.
        /// </summary>
        public DeviceRoleTypeListItem(DeviceView deviceView)
        {
            this.DeviceView = deviceView;
            InitializeComponent();
        }
        #endregion construction/configuration

        #region properties
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string propertyName = null) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }

        /// <summary>
        /// Each assignment adds a subscription on the new view that is never removed here.
        /// </summary>
        public DeviceView DeviceView
        {
            get
            {
                return deviceView;
            }
            set
            {
                deviceView = value;
                OnPropertyChanged(nameof(this.EditEnabled));
                deviceView.PropertyChanged += OnDeviceViewChanged;
            }
        }

        public bool EditEnabled { get { return this.DeviceView.ConfigMode; } }
        #endregion properties
        
        /// <summary>
        /// Only ConfigMode affects EditEnabled, so other changes are ignored.
        /// </summary>
        private void OnDeviceViewChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DeviceView.ConfigMode)) { OnPropertyChanged(nameof(this.EditEnabled)); }
        }
    }
}
