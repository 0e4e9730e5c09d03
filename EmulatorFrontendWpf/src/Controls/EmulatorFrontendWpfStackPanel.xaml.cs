/*
 * A XAML-backed panel that passes edit and configuration mode to the children of its Grid.
 * SetEnabled skips NestedControlBase children, hands both flags to CustomControl children so they
 * apply them themselves, and sets IsEnabled from editMode on any other control.
 */
using System.Windows.Controls;

namespace EmulatorFrontendWpf.Controls
{
    /// <summary>
    /// Interaction logic for EmulatorFrontendWpfStackPanel.xaml
    /// </summary>
    public partial class EmulatorFrontendWpfStackPanel : CustomControl
    {
        public EmulatorFrontendWpfStackPanel()
        {
            InitializeComponent();
        }

        public void SetEnabled(bool editMode, bool configurationMode)
        {
            // The foreach casts every child to Control, so a child that is not a Control throws
            // InvalidCastException.
            foreach (Control control in Grid.Children) 
            {
                // Tested before CustomControl, so a NestedControlBase is skipped even if it also
                // derives from CustomControl.
                if (control is CommandParameters.NestedControlBase) 
                {
                    continue;
                }
                else if (control is CustomControl)
                {
                    ((CustomControl)control).SetEnabled(editMode, configurationMode);
                }
                else
                {
                    control.IsEnabled = editMode;
                }
            }
        }
    }
}
