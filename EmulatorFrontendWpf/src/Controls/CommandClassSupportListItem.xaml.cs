/*
 * Code-behind that only loads the XAML layout of a command class support list item and adds no
 * behavior.
 */
using System.Windows.Controls;
using System.Windows;
using EmulatorFrontendWpf.ViewModels;

namespace EmulatorFrontendWpf.Controls;

public partial class CommandClassSupportListItem
{
    public CommandClassSupportListItem()
    {
        InitializeComponent();
    }
}
