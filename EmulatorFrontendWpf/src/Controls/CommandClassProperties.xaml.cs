using System.Windows.Controls;
// ReSharper disable InconsistentNaming
// ReSharper disable InheritdocConsiderUsage

namespace EmulatorFrontendWpf.Controls;

public partial class CommandClassProperties
{
    /// <summary>
    /// This only loads the XAML. Its content is filled in elsewhere.
    /// </summary>
    public CommandClassProperties()
    {
        InitializeComponent();
    }
}
