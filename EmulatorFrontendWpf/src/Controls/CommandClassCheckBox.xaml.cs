using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using EmulatorFrontendWpf.Controls.CommandParameters;
using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.Utils.ControlUtils;
using Zats.Services;

namespace EmulatorFrontendWpf.Controls
{
    /// <summary>
    /// A check box for a command class on an end point (bound to Selected) or for a bool property
    /// of support data or a nested item.
    /// </summary>
    public partial class CommandClassCheckBox : CustomControl, IGenericLabeledRow
    {
        /// <summary>
        /// The end point check box of a command class; with bindSelected it follows Selected,
        /// else the caller binds it (the map-to-root box).
        /// </summary>
        public CommandClassCheckBox(CommandClassModel commandClassModel, int width, bool bindSelected)
        {
            InitializeComponent();
            CheckBoxLabel.Visibility = Visibility.Collapsed;
            SetColumnWidth(width);
            Tag = commandClassModel.GetDisplayName();
            if (bindSelected)
            {
                CommandClassEndPointCheckBox.SetBinding(ToggleButton.IsCheckedProperty, GetDefaultBinding(commandClassModel, nameof(CommandClassModel.Selected)));
            }
            else
            {
                CheckBoxLabel.Content = "Map to root device:";
                CheckBoxLabel.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// A bool property of the command class support data.
        /// </summary>
        public CommandClassCheckBox(string name, CommandClassSupportData supportData, string propertyName, EditType editType)
            : this(name, name, supportData, propertyName, editType)
        {
        }

        /// <summary>
        /// A bool property of a nested item, enabled as the mode allows.
        /// </summary>
        public CommandClassCheckBox(string name, string toolTip, object handledObject, string propertyName, EditType editType, NestedControlUtils.ControlMode mode)
            : this(name, toolTip, handledObject, propertyName, editType)
        {
            SetEnabled(mode == NestedControlUtils.ControlMode.Runtime, mode == NestedControlUtils.ControlMode.Configure);
        }

        private CommandClassCheckBox(string name, string toolTip, object dataContext, string propertyName, EditType editType)
        {
            InitializeComponent();
            Tag = name;
            ToolTip = toolTip;
            ParamEditType = editType;
            CheckBoxLabel.Content = name + ":";
            CommandClassEndPointCheckBox.HorizontalAlignment = HorizontalAlignment.Left;
            CommandClassEndPointCheckBox.SetBinding(ToggleButton.IsCheckedProperty, GetDefaultBinding(dataContext, propertyName));
        }

        public double LabelWidth => CheckBoxLabel.ActualWidth;

        public void SetLabelWidth(double width)
        {
            CheckBoxLabel.Width = width;
        }
    }
}
