/*
 * Lets the user choose which command classes a device supports, and in which version. The
 * constructor fills one row per known command class, with a checkbox and a list of versions that
 * reflect the device's current use. On OK, the checked rows are added or have their version
 * updated. Unchecked rows are removed, except Association, MultiChannel and AntiTheft, which are
 * kept and reported when other selections still need them. The window then closes, refreshes the
 * owning DeviceView's list and saves the open tabs. DeviceView must hold a DeviceDataModel before
 * construction, because the list is built from it in the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using EmulatorFrontendWpf.Controls;
using EmulatorFrontendWpf.Utils.ControlUtils;
using EmulatorFrontendWpf.Manager;
using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.Utils;
using static EmulatorFrontendWpf.Utils.GlobalMessages.Views;


namespace EmulatorFrontendWpf.Windows
{
    /// <summary>
    /// Interaction logic for AddCommandClassWindow.xaml
    /// </summary>
    public partial class AddCommandClassWindow : Window
    {
        #region Private class members
        /// <summary>
        /// Reads through DeviceView on every access, so it always refers to the model the view
        /// currently holds.
        /// </summary>
        private DeviceDataModel DeviceDataModel
        {
            get { return DeviceView.DeviceDataModel; }
        }

        /// <summary>
        /// Set in the constructor before InitializeComponent and SetCommandClassesList, which read
        /// DeviceDataModel through it.
        /// </summary>
        private DeviceView DeviceView { get; set; }
        #endregion

        public AddCommandClassWindow(DeviceView deviceView)
        {
            DeviceView = deviceView;
            InitializeComponent();
            SetCommandClassesList();
        }

        public void SetPosition(EmulatorFrontend_MainWindow mainWindow)
        {
            this.Left = mainWindow.Left + mainWindow.Width / 2 - this.Width / 2;
            this.Top = mainWindow.Top + mainWindow.Height / 2 - this.Height / 2;
        }

        #region Private methods
        /// <summary>
        /// Builds one CommandClassSupportListItem per entry in the manager's CommandClasses,
        /// tagging the row with its CommandClassModel so OkButton_Click can map it back.
        /// </summary>
        private void SetCommandClassesList()
        {
            foreach (var cc in EmulatorFrontendManager.Instance.CommandClasses)
            {
                var ccSupport = new CommandClassSupportListItem();
                ccSupport.Tag = cc;
                ccSupport.CCName.Content = cc.GetDisplayName(false);
                var possibleCCVersions = new List<string>();
                // Versions are offered as strings from MinVersion to MaxVersion inclusive: Min 1
                // and Max 3 give "1", "2", "3". If MinVersion is greater than MaxVersion, the list
                // is empty and the index Count - 1 below is -1.
                for (int i = cc.MinVersion; i <= cc.MaxVersion; i++)
                {
                    possibleCCVersions.Add(i.ToString());
                }

                ccSupport.CCVersion.ItemsSource = possibleCCVersions;
                if (DeviceDataModel.IsCommandClassUsed(cc.CommandClassId))
                {
                    // Looks across all endpoints for the first instance marked Selected and
                    // preselects its version; if none is selected, the highest version is offered
                    // instead.
                    var deviceCCversion = DeviceDataModel.GetCommandClassModelsFromAllEndPoints(cc.CommandClassId).Find(cc => cc.Selected == true);
                    ccSupport.CCSelected.IsChecked = true;
                    if (deviceCCversion != null)
                    {
                        ccSupport.CCVersion.SelectedItem = deviceCCversion.Version.ToString();
                    }
                    else
                    {
                        ccSupport.CCVersion.SelectedItem = possibleCCVersions[possibleCCVersions.Count - 1];
                    }
                }
                else
                {
                    ccSupport.CCSelected.IsChecked = false;
                    // Unused command classes start unchecked with the highest version preselected.
                    ccSupport.CCVersion.SelectedItem = possibleCCVersions[possibleCCVersions.Count - 1];
                }

                CommandClassesStack.Children.Add(ccSupport);
            }

            GeneralControlUtils.SetAlternatingBackgroundColor(CommandClassesStack);
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Rows are processed in list order, each against the device model. An unchecked row is
        /// kept only if the related check still finds it required.
        /// </summary>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            foreach (CommandClassSupportListItem ccSupport in CommandClassesStack.Children)
            {
                var cc = ccSupport.Tag as CommandClassModel;
                if (cc != null)
                {
                    var deviceCC = DeviceDataModel.GetCommandClassModelsFromAllEndPoints(cc.CommandClassId); // all instances in all ep
                    if (ccSupport.CCSelected.IsChecked == true)
                    {
                        // SelectedItem holds one of the version strings. Convert.ToByte(object)
                        // turns a null selection into 0.
                        var version = System.Convert.ToByte(ccSupport.CCVersion.SelectedItem);
                        if (DeviceDataModel.IsCommandClassUsed(cc.CommandClassId))
                        {
                            // Only the first instance's version is compared. If it differs,
                            // SetCommandClassVersions is called for this command class id.
                            if (deviceCC[0].Version != version)
                            {
                                DeviceDataModel.SetCommandClassVersions(cc.CommandClassId, version);
                            }
                        }
                        else
                        {
                            DeviceDataModel.SetCommandClass(cc.CommandClassId, version, true);
                        }
                    }
                    else
                    {
                        // Association cannot be removed while any checked row's id is in
                        // CommandClassesRequiringAssociationCC. The check reads the checkboxes,
                        // not the device model, so row order does not matter. The user is told in
                        // a modal message, and the class is added again if it is not in use.
                        if (cc.CommandClassId == (byte)CommandClass.Association && AssociationCommandClassIsRequired())
                        {
                            EmulatorFrontendManager.Instance.MainWindow.GetMessageWindow().Setup(AddCommandClassesWindow.AssociationCommandClassRequired, MessageBoxButton.OK, this).ShowDialog();
                            var version = System.Convert.ToByte(ccSupport.CCVersion.SelectedItem);
                            if (!DeviceDataModel.IsCommandClassUsed(cc.CommandClassId))
                            {
                                DeviceDataModel.SetCommandClass(cc.CommandClassId, version, true);
                            }
                        }
                        else if (cc.CommandClassId == (byte)CommandClass.MultiChannel && DeviceDataModel.IsMultiChannelCommandClassRequired())
                        {
                            EmulatorFrontendManager.Instance.MainWindow.GetMessageWindow().Setup(AddCommandClassesWindow.MultiChannelCommandClassRequired, MessageBoxButton.OK, this).ShowDialog();
                            var version = System.Convert.ToByte(ccSupport.CCVersion.SelectedItem);
                            if (!DeviceDataModel.IsCommandClassUsed(cc.CommandClassId))
                            {
                                DeviceDataModel.SetCommandClass(cc.CommandClassId, version, true);
                            }
                        }
                        else if (cc.CommandClassId == (byte)CommandClass.AntiTheft && AntiTheftCommandClassRequired())
                        {
                            EmulatorFrontendManager.Instance.MainWindow.GetMessageWindow().Setup(AddCommandClassesWindow.AntiTheftCommandClassRequired, MessageBoxButton.OK, this).ShowDialog();
                            var version = System.Convert.ToByte(ccSupport.CCVersion.SelectedItem);
                            if (!DeviceDataModel.IsCommandClassUsed(cc.CommandClassId))
                            {
                                DeviceDataModel.SetCommandClass(cc.CommandClassId, version, true);
                            }
                        }
                        else
                        {
                            // Every other unchecked row is set with version 0 and false, whether
                            // it was in use or not.
                            DeviceDataModel.SetCommandClass(cc.CommandClassId, 0, false);
                        }
                    }
                }
            }

            // The window closes before the DeviceView list is refreshed and the tabs are saved.
            // SaveOpenedDeviceTabs gets false here, unlike the true used when the main window
            // closes.
            this.Close();
            DeviceViewUtils.UpdateCommandClassList(DeviceView);

            DeviceDataModelUtils.SaveOpenedDeviceTabs(EmulatorFrontendManager.Instance.DeviceDataModels, false);
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Returns true as soon as one checked row's id is in CommandClassesRequiringAssociationCC;
        /// false when none is, including an empty list.
        /// </summary>
        private bool AssociationCommandClassIsRequired()
        {
            foreach (CommandClassSupportListItem ccSupport in CommandClassesStack.Children)
            {
                var cc = ccSupport.Tag as CommandClassModel;
                if (cc != null)
                {
                    if (ccSupport.CCSelected.IsChecked == true && EmulatorFrontendManager.Instance.CommandClassesRequiringAssociationCC.Contains(cc.CommandClassId))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true only if the AntiTheftUnlock row is checked; rows without a
        /// CommandClassModel tag are skipped.
        /// </summary>
        private bool AntiTheftCommandClassRequired()
        {
            foreach (CommandClassSupportListItem ccSupport in CommandClassesStack.Children)
            {
                var cc = ccSupport.Tag as CommandClassModel;
                if (cc != null)
                {
                    if (ccSupport.CCSelected.IsChecked == true && cc.CommandClassId == (byte)CommandClass.AntiTheftUnlock)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion
    }
}
