/*
 * Draws a titled divider between parameter rows. It takes no part in label alignment: it reports a
 * width of zero and SetLabelWidth ignores its argument.
 */
using EmulatorFrontendWpf.Utils.ControlUtils;
using System.Windows;
using System.Windows.Controls;

namespace EmulatorFrontendWpf.Controls
{
    /// <summary>
    /// Interaction logic for ParameterSeparator.xaml
    /// </summary>
    public partial class ParameterSeparator : CustomControl, IGenericLabeledRow
    {
        public ParameterSeparator()
        {
            InitializeComponent();
            Panel.Height = 40;
            HideRowTitle = true;
        }

        public ParameterSeparator(string title) : this()
        {
            if (string.IsNullOrEmpty(title))
            {
                // A null or empty title collapses the name label so the divider shows no text, and
                // returning skips setting Content.
                Name.Visibility = Visibility.Collapsed;
                return;
            }

            Name.Content = title;
        }

        public ParameterSeparator(string rowTitle, string title) : this(title)
        {
            // The row title is kept in Tag, apart from the visible title shown in Name.
            Tag = rowTitle;
        }

        public double LabelWidth => 0;

        public void SetLabelWidth(double width) { }
    }
}
