/*
 * Sets a 40-unit height and a one-unit border on the left, or on the right when showRight is true;
 * showBorder false removes both.
 */
using System.Windows;

namespace EmulatorFrontendWpf.Controls;

public partial class CommandClassEndpointHeader
{
    public CommandClassEndpointHeader(bool showBorder = true, bool showRight = false)
    {
        InitializeComponent();
        this.Height = 40;
        this.Border.BorderThickness = new Thickness(showBorder && !showRight? 1: 0, 0,showBorder&& showRight? 1: 0, 0);
    }
}
