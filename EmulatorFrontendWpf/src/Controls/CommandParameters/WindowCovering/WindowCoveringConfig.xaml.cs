/*
 * Edits the parameters of WindowCoveringSupportData without child editors. Each time the support
 * data is set or a parameter is added or removed, GenerateParameterControls clears the panel and
 * builds, per parameter, a header with its id and an input list. The same step refills the add
 * list with the enum names not yet configured. Remove buttons are built only in Configure mode.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using EmulatorFrontendWpf.Models;
using Zats.Services;
using static EmulatorFrontendWpf.Utils.ControlUtils.NestedControlUtils;

namespace EmulatorFrontendWpf.Controls.CommandParameters.WindowCovering
{
    /// <summary>
    /// Editor of the Window Covering parameters: one parameter list per supported parameter, and
    /// in configuration mode adding or removing a parameter.
    /// </summary>
    public partial class WindowCoveringConfig : NestedControlBase
    {
        private ControlMode _mode = ControlMode.Configure;

        /// <summary>
        /// Changing the mode refreshes bindings but does not rebuild the panel, so the Remove
        /// buttons keep the mode of the last rebuild.
        /// </summary>
        public override ControlMode Mode { get => _mode; set { _mode = value; RefreshBindings(); } }
        public override CommandClassModel CommandClassModel { get; set; }

        public WindowCoveringSupportData ConfiguredSupportData
        {
            get => (WindowCoveringSupportData)SupportDataInstance;
            set
            {
                SupportDataInstance = value;
                GenerateParameterControls();
            }
        }

        public Visibility AddVisibility => Mode == ControlMode.Configure ? Visibility.Visible : Visibility.Collapsed;

        public WindowCoveringConfig(WindowCoveringSupportData configuredWindowCovering, CommandClassModel commandClassModel, ControlMode mode = ControlMode.Configure)
        {
            CommandClassModel = commandClassModel;
            // Mode must be set before the support data, since building the controls reads it.
            Mode = mode;
            InitializeComponent();
            Tag = "Window Covering Parameters";
            // Registered so that RefreshBindings also raises AddVisibility.
            DataboundControlProperties.Add(nameof(AddVisibility));
            ConfiguredSupportData = configuredWindowCovering;
        }

        private void GenerateParameterControls()
        {
            // Cleared first so a rebuild does not append to the old rows.
            ParametersPanel.Children.Clear();
            foreach (var parameter in ConfiguredSupportData.Parameters)
            {
                var header = new DockPanel { Margin = new Thickness(5, 6, 5, 0) };
                if (Mode == ControlMode.Configure)
                {
                    // The Tag carries the parameter object to the remove handler.
                    var remove = new Button { Content = "Remove", Tag = parameter };
                    remove.Click += ParameterRemove_Click;
                    DockPanel.SetDock(remove, Dock.Right);
                    header.Children.Add(remove);
                }
                // Added after the docked button, so the label fills the rest of the header.
                header.Children.Add(new Label { Content = parameter.ParamId.ToString(), FontWeight = FontWeights.Bold });
                ParametersPanel.Children.Add(header);
                ParametersPanel.Children.Add(new GenericParameterList<object>(parameter, CommandClassModel, Mode));
            }
            // Offers only unused names, so each ParamId is configured at most once through this
            // editor.
            AvailableParametersList.ItemsSource = Enum.GetValues(typeof(WindowCoveringParameterNames)).Cast<WindowCoveringParameterNames>()
                .Where(name => !ConfiguredSupportData.Parameters.Any(p => p.ParamId == name)).ToList();
            AvailableParametersList.SelectedIndex = 0;
            RefreshBindings();
        }

        private void ParameterAdd_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing when no name is selected, such as when every name is already
            // configured.
            if (AvailableParametersList.SelectedItem is WindowCoveringParameterNames name)
            {
                ConfiguredSupportData.AddParameter(name, 0);
                GenerateParameterControls();
            }
        }

        private void ParameterRemove_Click(object sender, RoutedEventArgs e)
        {
            if (ConfirmDeletion("parameter"))
            {
                var parameter = ((Button)sender).Tag;
                // Removes the entry that is the very object held in the button's Tag.
                ConfiguredSupportData.Parameters.Remove(ConfiguredSupportData.Parameters.First(p => ReferenceEquals(p, parameter)));
                GenerateParameterControls();
            }
        }
    }
}
