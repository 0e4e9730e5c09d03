/*
 * Forwards each button click to the same-named handler of the editor set as ParentControl, which
 * also becomes the data context. Clicks do nothing until an editor that implements
 * INestedControlWithButtons is set.
 */
using System.Windows;
using System.Windows.Controls;

namespace EmulatorFrontendWpf.Controls.CommandParameters
{
    /// <summary>
    /// The Add/Apply/Delete/Cancel buttons of a child editor; each click goes to the editor's
    /// handler of the same name.
    /// </summary>
    public partial class NestedControlDefaultButtons : UserControl
    {
        private NestedControlBase parentControl;

        public NestedControlBase ParentControl
        {
            get => parentControl;
            set
            {
                parentControl = value;
                // The editor becomes the DataContext, so bindings in this control resolve against
                // its properties.
                DataContext = value;
            }
        }

        /// <summary>
        /// Null when no editor is set or the editor lacks the button interface.
        /// </summary>
        private INestedControlWithButtons Editor => parentControl as INestedControlWithButtons;

        public NestedControlDefaultButtons()
        {
            InitializeComponent();
        }

        private void Add_Click(object sender, RoutedEventArgs e) => Editor?.Add_Click(sender, e);

        private void Apply_Click(object sender, RoutedEventArgs e) => Editor?.Apply_Click(sender, e);

        private void Delete_Click(object sender, RoutedEventArgs e) => Editor?.Delete_Click(sender, e);

        private void Cancel_Click(object sender, RoutedEventArgs e) => Editor?.Cancel_Click(sender, e);
    }
}
