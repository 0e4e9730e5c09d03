/*
 * Header for a device tab that shows a name and closes its tab when asked. Tab_MouseClose accepts
 * a released middle button over a Grid or a click on CloseIconBorder. It then finds the parent
 * TabItem's DeviceView content and passes it to the main window actions to close.
 */
using System.Windows.Controls;
using System.Windows.Input;
using EmulatorFrontendWpf.Manager;

namespace EmulatorFrontendWpf.Controls
{
    public partial class DeviceTabHeader : UserControl
    {
        #region construction/configuration
        public DeviceTabHeader()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the default constructor so the named text block exists before the name is
        /// written.
        /// </summary>
        public DeviceTabHeader(string name) : this() { this.TabName.Text = name; }
        #endregion construction/configuration

        private void Tab_MouseClose(object sender, MouseButtonEventArgs e)
        {
            // There are two triggers: releasing the middle button on a Grid, or any handled button
            // event from the close icon border itself.
            if ((sender is Grid && e.ChangedButton == System.Windows.Input.MouseButton.Middle && e.MiddleButton == System.Windows.Input.MouseButtonState.Released) ||
                (sender is Border && (Border)sender == this.CloseIconBorder))
            {
                // The header must be the direct child of a TabItem whose content is a DeviceView;
                // otherwise nothing is closed and the event stays unhandled.
                TabItem? tab = this.Parent as TabItem;
                if (tab != null)
                {
                    DeviceView? view = tab.Content as DeviceView;
                    if (view != null)
                    {
                        EmulatorFrontendManager.Instance.Actions.MainWindowActions.CloseDeviceViewTab(view);
                        e.Handled = true;
                    }
                }
            }
        }
    }
}
