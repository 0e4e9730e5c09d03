/*
 * A device-types tab bound to one DeviceView. AddEnabled mirrors the view's ConfigMode and is
 * raised again whenever the view reports a ConfigMode change, so bindings follow it. The add
 * button opens a modal DeviceEndPointWindow for the same view, owned by the main window. The
 * scroll handler uses TabChangeEvent, VerticalOffset and ScrollViewer inherited from
 * DevicesTabBase to move the view back to a kept offset once after a tab change.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using EmulatorFrontendWpf.Controls;
using EmulatorFrontendWpf.Manager;
using EmulatorFrontendWpf.Windows;

namespace EmulatorFrontendWpf.Controls
{
    /// <summary>
    /// Interaction logic for RoleDeviceType.xaml
    /// </summary>
    public partial class RoleDeviceType : DevicesTabBase, INotifyPropertyChanged
    {
        private DeviceView deviceView;
        private DeviceView DeviceView
        {
            get
            {
                return deviceView;
            }
            // A null value throws when the handler is attached; a second assignment subscribes the
            // new view without detaching from the old one.
            set 
            {
                deviceView = value;
                OnPropertyChanged("AddEnabled");
                deviceView.PropertyChanged += OnDeviceViewChanged;
            }
        }
        public bool AddEnabled
        {
            get
            {
                return DeviceView.ConfigMode;
            }
        }

        public RoleDeviceType(DeviceView deviceView)
        {
            // Set before InitializeComponent so AddEnabled has a view to read if bindings check it
            // while the XAML loads.
            DeviceView = deviceView;
            InitializeComponent();
            // Hands the XAML scroll viewer to the base class, which the scroll handler then
            // scrolls.
            ScrollViewer = ScrollViewDeviceTypes;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void OnDeviceViewChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ConfigMode")
            {
                OnPropertyChanged("AddEnabled");
            }
        }

        private void ButtonAddEndpoint_Click(object sender, RoutedEventArgs e)
        {
            DeviceEndPointWindow window = new(DeviceView)
            {
                Owner = EmulatorFrontendManager.Instance.MainWindow
            };
            // ShowDialog blocks until the window closes.
            window.ShowDialog();
        }

        private void ScrollViewDeviceTypes_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (TabChangeEvent)
            {
                // Example with kept offset 200: offset 0 and change -200 scrolls back to 200 and
                // clears the flag; offset 150 and change 150 (a move from 0) takes the else branch
                // and only clears the flag; offset 200 means the view is already there.
                if (e.VerticalOffset != VerticalOffset && e.VerticalOffset != e.VerticalChange)
                {
                    // Events with no vertical change, such as size changes, leave the flag set for
                    // a later event.
                    if (e.VerticalChange != 0)
                    {
                        TabChangeEvent = false;
                        ScrollViewer.ScrollToVerticalOffset(VerticalOffset);
                    }
                }
                else
                {
                    if (e.VerticalChange != 0)
                    {
                        TabChangeEvent = false;
                    }
                }
            }
        }
    }
}
