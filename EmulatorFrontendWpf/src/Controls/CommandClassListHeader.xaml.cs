/*
 * Code-behind for a list header that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace EmulatorFrontendWpf.Controls;

public partial class CommandClassListHeader : UserControl
{
    public CommandClassListHeader() => InitializeComponent();
}
