/*
 * Builds one properties block per end point that uses a command class, and ties each block to its
 * end point through the block's Tag. Each end point's editable copy sits in
 * ToEditCommandClassModels, and the copy's Parent is that same end point. FillProperties rebuilds
 * a block from its copy in Configure, Runtime or View mode. It reuses the header's button bar and
 * restores the selection of nested controls, so a rebuild keeps both the edit state and the chosen
 * nested items. CreateCommandClassPropertiesUi must run first because it sets commandClassId,
 * which the copies and the button bars use. Apply, backend updates and root-mapping changes all
 * end in FillProperties.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using EmulatorFrontendWpf.Controls;
using EmulatorFrontendWpf.Controls.CommandParameters;
using EmulatorFrontendWpf.Manager;
using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.Properties;
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.ViewModels;
using static EmulatorFrontendWpf.Utils.ControlUtils.NestedControlUtils;

namespace EmulatorFrontendWpf.Windows
{
    /// <summary>
    /// The parameters of one command class on every end point that uses it. The window edits
    /// copies (ToEditCommandClassModels). In configuration mode OK hands them to the caller; on a
    /// connected device each end point has Edit/Refresh/Apply/Cancel, and Apply sends the data to
    /// the back end.
    /// </summary>
    public partial class EditCommandClassWindow : Window
    {
        /// <summary>
        /// Owns the end points and the ConfigurationMode flag that decides every block's control
        /// mode.
        /// </summary>
        private readonly DeviceDataModel deviceDataModel;
        /// <summary>
        /// Set by CreateCommandClassPropertiesUi; CopyOf and new button bars read it.
        /// </summary>
        private byte commandClassId;

        /// <summary>
        /// Holds one copy per end point, found by comparing its Parent with a block's Tag by
        /// reference.
        /// </summary>
        public List<CommandClassModel> ToEditCommandClassModels { get; } = new List<CommandClassModel>();

        /// <summary>
        /// Starts as Cancel and becomes OK only after validation passes in OkButtonClick, so
        /// closing with the close box leaves Cancel.
        /// </summary>
        public MessageBoxResult MessageBoxResult { get; private set; } = MessageBoxResult.Cancel;

        public EditCommandClassWindow(DeviceDataModel deviceDataModel, string commandClassName, EmulatorFrontend_MainWindow mainWindow)
        {
            this.deviceDataModel = deviceDataModel;
            InitializeComponent();
            Title = commandClassName + " - " + deviceDataModel.Name;
            Owner = mainWindow;
            // The stored sizes are used only when positive, so with nothing stored yet the XAML
            // size stays.
            if (Settings.Default.CCEditHight > 0) Height = Settings.Default.CCEditHight;
            if (Settings.Default.CCEditWidth > 0) Width = Settings.Default.CCEditWidth;
            // On a connected device the blocks' Apply buttons do the work, so only a Close button
            // is left.
            if (!deviceDataModel.ConfigurationMode)
            {
                OkButton.Visibility = Visibility.Collapsed;
                CancelButton.Content = "Close";
            }
        }

        public void SetPosition(EmulatorFrontend_MainWindow mainWindow)
        {
            // The window is centred on the main window; for example, main Left 100 and Width 1000
            // with this Width 400 give Left = 100 + 500 - 200 = 400.
            Left = mainWindow.Left + mainWindow.Width / 2 - Width / 2;
            Top = mainWindow.Top + mainWindow.Height / 2 - Height / 2;
        }

        /// <summary>
        /// One properties block per end point that uses the command class.
        /// </summary>
        public void CreateCommandClassPropertiesUi(byte commandClassId)
        {
            // Both lists are cleared first, so calling this again rebuilds everything and leaves
            // no stale copies.
            this.commandClassId = commandClassId;
            ToEditCommandClassModels.Clear();
            PropertyStack.Children.Clear();
            foreach (EndPointViewModel endPoint in deviceDataModel.EndPoints.Where(ep => ep.IsCommandClassUsed(commandClassId)))
            {
                ToEditCommandClassModels.Add(CopyOf(endPoint));
                // The Tag links the block to its end point; FillProperties, ButtonBarOf and the
                // backend update lookup all depend on it.
                CommandClassProperties properties = new CommandClassProperties { Tag = endPoint };
                PropertyStack.Children.Add(properties);
                // A null bar makes FillProperties create one, and every block starts outside edit
                // mode.
                FillProperties(properties, null, false);
            }
        }

        private CommandClassModel CopyOf(EndPointViewModel endPoint)
        {
            // The window edits a clone, and Parent is set because EditModelOf and
            // RefreshToEditCommandClassModel find copies by it.
            CommandClassModel copy = endPoint.GetCommandClassModel(commandClassId).Clone();
            copy.Parent = endPoint;
            return copy;
        }

        private CommandClassModel EditModelOf(CommandClassProperties properties) =>
            ToEditCommandClassModels.Find(cc => cc.Parent == properties.Tag);

        /// <summary>
        /// Builds an end point's rows: a header (with the runtime button bar), then one row per
        /// parameter control, labelled with the control's Tag.
        /// </summary>
        private void FillProperties(CommandClassProperties properties, CommandClassPropertiesButtonBar buttonBar, bool editMode, Dictionary<string, int> nestedSelection = null)
        {
            // Configuration mode always gives Configure; otherwise editMode chooses between
            // Runtime and View. nestedSelection is null on the first build.
            EndPointViewModel endPoint = (EndPointViewModel)properties.Tag;
            CommandClassModel model = EditModelOf(properties);
            bool configMode = deviceDataModel.ConfigurationMode;
            CCSupportUtils.SetPropertyUi(model, configMode ? ControlMode.Configure : editMode ? ControlMode.Runtime : ControlMode.View, nestedSelection);

            Grid grid = properties.StackPanel;
            // Rows, columns and children are all cleared, so the method can rebuild the same block
            // any number of times.
            grid.Children.Clear();
            grid.RowDefinitions.Clear();
            grid.ColumnDefinitions.Clear();
            grid.Margin = new Thickness(0, 0, 0, 10);

            DockPanel header = new DockPanel();
            header.Children.Add(new Label { Content = endPoint.Name, FontWeight = FontWeights.Bold });
            if (!configMode)
            {
                // An existing bar is reused so its EditMode survives the rebuild, and a WPF
                // element can have only one parent, so the bar is detached from its old header
                // first.
                buttonBar ??= new CommandClassPropertiesButtonBar(commandClassId, false) { Tag = properties, Device = deviceDataModel };
                buttonBar.MappedToRoot = model.MapToRoot;
                (buttonBar.Parent as Panel)?.Children.Remove(buttonBar);
                DockPanel.SetDock(buttonBar, Dock.Right);
                header.Children.Insert(0, buttonBar);
            }
            // The mapping control is moved the same way, out of the previous header and into the
            // new one.
            if (model.MapToRootControl != null)
            {
                (model.MapToRootControl.Parent as Panel)?.Children.Remove(model.MapToRootControl);
                header.Children.Add(model.MapToRootControl);
            }
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.Children.Add(header);

            EmulatorFrontendWpfStackPanel rows = new EmulatorFrontendWpfStackPanel();
            rows.Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            rows.Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // Null controls are skipped. Nested controls get a title row across both columns and
            // then a full-width row; HideRowTitle controls span both columns with no label; all
            // others get a "Tag:" label in column 0 and the control in column 1. For example, a
            // plain control A followed by a nested control B gives row 0 label and A, row 1 B's
            // title, and row 2 B.
            foreach (CustomControl control in model.CCPropertyControls.Where(c => c != null))
            {
                int row = rows.Grid.RowDefinitions.Count;
                rows.Grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                bool fullWidth = control.HideRowTitle || control is NestedControlBase;
                if (control is NestedControlBase)
                {
                    Label title = new Label { Content = control.Tag, FontWeight = FontWeights.SemiBold };
                    Grid.SetRow(title, row);
                    Grid.SetColumnSpan(title, 2);
                    rows.Grid.Children.Add(title);
                    row = rows.Grid.RowDefinitions.Count;
                    rows.Grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }
                else if (!fullWidth)
                {
                    Label label = new Label { Content = control.Tag + ":" };
                    Grid.SetRow(label, row);
                    rows.Grid.Children.Add(label);
                }
                // A NaN Width means Auto, so the control stretches to its cell.
                control.Width = double.NaN;
                Grid.SetRow(control, row);
                Grid.SetColumn(control, fullWidth ? 0 : 1);
                Grid.SetColumnSpan(control, fullWidth ? 2 : 1);
                rows.Grid.Children.Add(control);
            }
            rows.SetEnabled(editMode, configMode);
            // A non-root end point whose copy maps to the root is shown disabled, even in edit
            // mode.
            if (model.MapToRoot && !endPoint.IsRootDevice)
            {
                rows.IsEnabled = false;
            }
            Grid.SetRow(rows, 1);
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.Children.Add(rows);
        }

        private IEnumerable<CommandClassProperties> AllProperties => PropertyStack.Children.OfType<CommandClassProperties>();

        /// <summary>
        /// The bar lives inside the header DockPanel; in configuration mode there is no bar, so
        /// this returns null.
        /// </summary>
        private static CommandClassPropertiesButtonBar ButtonBarOf(CommandClassProperties properties) =>
            properties.StackPanel.Children.OfType<DockPanel>().SelectMany(d => d.Children.OfType<CommandClassPropertiesButtonBar>()).FirstOrDefault();

        /// <summary>
        /// Gathers the selections of every nested control into one dictionary, which FillProperties
        /// hands back to SetPropertyUi.
        /// </summary>
        private Dictionary<string, int> NestedSelectionOf(CommandClassProperties properties)
        {
            Dictionary<string, int> selection = new Dictionary<string, int>();
            foreach (NestedControlBase nested in EditModelOf(properties).CCPropertyControls.OfType<NestedControlBase>())
            {
                nested.GetNestedControlSelection(selection);
            }
            return selection;
        }

        /// <summary>
        /// Replaces an end point's copy with a fresh copy of the device's model.
        /// </summary>
        public void RefreshToEditCommandClassModel(CommandClassProperties properties)
        {
            EndPointViewModel endPoint = (EndPointViewModel)properties.Tag;
            // With no matching copy the index is -1 and nothing is replaced.
            int index = ToEditCommandClassModels.FindIndex(cc => cc.Parent == endPoint);
            if (index >= 0)
            {
                ToEditCommandClassModels[index] = CopyOf(endPoint);
            }
        }

        public void UpdateCommandClassPropertiesUi(CommandClassProperties properties, CommandClassPropertiesButtonBar buttonBar, bool editMode)
        {
            // Keeps the current copy, including its unsaved input, and only rebuilds the block in
            // the given mode.
            FillProperties(properties, buttonBar, editMode, NestedSelectionOf(properties));
        }

        /// <summary>
        /// Shows the device's current data again, keeping the selected nested items.
        /// </summary>
        public void RefreshEditUI(CommandClassProperties properties, CommandClassPropertiesButtonBar buttonBar, bool editMode)
        {
            // The selection is read before the refresh, because the refresh replaces the copy
            // whose controls hold it.
            Dictionary<string, int> selection = NestedSelectionOf(properties);
            RefreshToEditCommandClassModel(properties);
            FillProperties(properties, buttonBar, editMode, selection);
        }

        /// <summary>
        /// Apply on a connected device: the edited data becomes the device's and is sent to the
        /// back end for this end point.
        /// </summary>
        public void UpdateCommandClassSupportData(CommandClassProperties properties)
        {
            EndPointViewModel endPoint = (EndPointViewModel)properties.Tag;
            CommandClassModel edited = EditModelOf(properties);
            // The control values are first written into the copy's support data; then a clone of
            // that data becomes the device model's, the device's dictionary is updated, and the
            // backend is told, in that order.
            CCSupportUtils.SetXmlDataParameterValuesToCCSupportData(edited);
            CommandClassModel model = endPoint.GetCommandClassModel(commandClassId);
            endPoint.SetSupportData(model, edited.CommandClassSupportData.Clone());
            deviceDataModel.UpdateCommandClassDictionary(model);
            CCSupportUtils.UpdateBackendCommandClassSupportData(model);

            // The bar stays in edit mode (see its Apply handler): the applied data is shown for further editing.
            CommandClassPropertiesButtonBar buttonBar = ButtonBarOf(properties);
            RefreshEditUI(properties, buttonBar, buttonBar?.EditMode ?? false);
        }

        /// <summary>
        /// The back end changed an end point's data: its block shows it, unless it is being edited.
        /// </summary>
        public void UpdateCommandClassSupportDataFromBackend(byte endPointId)
        {
            // Only blocks of the reporting end point are touched.
            foreach (CommandClassProperties properties in AllProperties.Where(p => ((EndPointViewModel)p.Tag).EndPointConfig.EndPointId == endPointId))
            {
                CommandClassPropertiesButtonBar buttonBar = ButtonBarOf(properties);
                // A block in edit mode is left alone so the user's unsaved input survives.
                if (buttonBar == null || !buttonBar.EditMode)
                {
                    RefreshEditUI(properties, buttonBar, false);
                }
            }
        }

        /// <summary>
        /// Only one end point maps the command class to the root.
        /// </summary>
        public void SetRootMapping(CommandClassModel commandClassModel)
        {
            // Every other copy loses its mapping; the given model's own flag is left as it is.
            foreach (CommandClassModel other in ToEditCommandClassModels.Where(cc => cc != commandClassModel && cc.MapToRoot))
            {
                other.MapToRoot = false;
            }
        }

        /// <summary>
        /// The mapping changed: every block is shown again.
        /// </summary>
        public void SetRootUi()
        {
            // The rebuild is queued on the dispatcher, so it runs after the current event handling
            // instead of inside it.
            Dispatcher.BeginInvoke(() =>
            {
                foreach (CommandClassProperties properties in AllProperties.ToList())
                {
                    CommandClassPropertiesButtonBar buttonBar = ButtonBarOf(properties);
                    FillProperties(properties, buttonBar, buttonBar?.EditMode ?? false, NestedSelectionOf(properties));
                }
            });
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            // Every copy of every end point must pass: null controls count as valid, nested
            // controls validate recursively, and other controls must have no validation errors.
            bool valid = ToEditCommandClassModels.SelectMany(cc => cc.CCPropertyControls).All(c => c == null
                || (c is NestedControlBase nested ? nested.InputValidationRecursive() : !c.HasValidationErrors()));
            if (!valid)
            {
                EmulatorFrontendManager.Instance.MessageWindow.Setup("Please fix the invalid inputs first.", MessageBoxButton.OK, this).ShowDialog();
                return;
            }
            MessageBoxResult = MessageBoxResult.OK;
            Close();
        }

        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            MessageBoxResult = MessageBoxResult.Cancel;
            Close();
        }

        private void WindowClosing(object sender, CancelEventArgs e)
        {
            // The actual sizes are stored in the settings so that the next window starts at this
            // size.
            Settings.Default.CCEditHight = ActualHeight;
            Settings.Default.CCEditWidth = ActualWidth;
        }
    }
}
