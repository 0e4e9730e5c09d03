/*
 * A read-only row that shows a parameter name and its value as text. The constructor adds a colon
 * to the name and turns the value into a string with NestedControlUtils.ObjToString for the given
 * InputType, then CreateUI builds a DockPanel with a disabled label on the left and a disabled,
 * stretching text box. LabelWidth and SetLabelWidth let a caller read the label's rendered width
 * and give it a common width.
 */
using EmulatorFrontendWpf.Utils.ControlUtils;
using System.Windows;
using System.Windows.Controls;
using Zats.Services.CommandClassesImpl;

namespace EmulatorFrontendWpf.Controls.CommandParameters;

public class GenericParameterLabeledDisplay : UserControl, IGenericLabeledRow
{
    public string ParameterDisplayName { get; set; }
    public string ParameterValue { get; set; }
    private Label NameLabel;
    private TextBox ValueTextBox;
    /// <summary>
    /// ActualWidth is 0 until WPF has run layout on the label, so this only gives a real width once
    /// the row is measured.
    /// </summary>
    public double LabelWidth => NameLabel.ActualWidth;

    public GenericParameterLabeledDisplay(string name, InputType type, object value)
    {
        ParameterDisplayName = name + ":";
        ParameterValue = NestedControlUtils.ObjToString(value, type);
        CreateUI();
    }

    private void CreateUI()
    {
        var controlPanel = new DockPanel { Margin = new Thickness(5, 3, 5, 3) };
        NameLabel = new Label
        {
            MinWidth = 60,
            Padding = new Thickness(0, 0, 10, 0),
            Content = ParameterDisplayName,
            IsEnabled = false,
        };
        ValueTextBox = new TextBox
        {
            HorizontalAlignment = HorizontalAlignment.Stretch,
            Text = ParameterValue,
            IsEnabled = false,
        };
        DockPanel.SetDock(NameLabel, Dock.Left);
        controlPanel.Children.Add(NameLabel);

        DockPanel.SetDock(ValueTextBox, Dock.Right);
        controlPanel.Children.Add(ValueTextBox);

        // AddChild makes the panel the UserControl's content; CreateUI can run once per instance.
        AddChild(controlPanel);
    }

    public void SetLabelWidth(double width)
    {
        NameLabel.Width = width;
    }
}
