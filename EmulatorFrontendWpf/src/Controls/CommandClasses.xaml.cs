using System.Windows.Controls;
using EmulatorFrontendWpf.Controls;

namespace EmulatorFrontendWpf
{
    /// <summary>
    /// The command class tab of a device: one row per used command class, with its name and
    /// buttons and one check box per end point. DeviceViewUtils fills it.
    /// </summary>
    public partial class CommandClasses : UserControl
    {
        /// <summary>
        /// Set once the rows show the device's current command classes.
        /// </summary>
        public bool CommandClassListUpdated { get; set; }

        public CommandClasses(DeviceView deviceView)
        {
            InitializeComponent();
        }
    }
}
