/*
 * Builds and refreshes the "Role & Device Types" and "Command Classes" tabs of a DeviceView from
 * its DeviceDataModel. Each Get method creates a named TabItem, attaches its content control and
 * then calls the matching Update method. The Update method finds the tab again by that Name
 * through GetTabItemByName, so the names must agree and creation must come before any update. The
 * command class grid takes its rows from the root end point's list and has one checkbox column per
 * end point, with some boxes locked by rule. A last helper refreshes serial device bindings for
 * each open device tab on the UI thread.
 */
using EmulatorFrontendWpf.Controls;
using EmulatorFrontendWpf.Manager;
using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.Utils.ControlUtils;
using EmulatorFrontendWpf.ViewModels;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace EmulatorFrontendWpf.Utils
{
    public static class DeviceViewUtils
    {

        #region Common DeviceView Methods

        public static void GetDeviceView(DeviceView deviceView)
        {
            TabItem newDeviceTypeView = new TabItem();
            // UpdateDeviceTypeList finds this tab by the Name "RoleDeviceTypes" set next.
            deviceView.DeviceTabControl.Items.Add(newDeviceTypeView);
            newDeviceTypeView.Name = "RoleDeviceTypes";
            newDeviceTypeView.Header = "Role & Device Types";

            RoleDeviceType deviceRoleDeviceView = new RoleDeviceType(deviceView);

            newDeviceTypeView.Content = deviceRoleDeviceView;

            UpdateDeviceTypeList(deviceView);
        }

        public static void UpdateDeviceTypeList(DeviceView deviceView)
        {
            // Expects GetDeviceView to have created this tab first.
            RoleDeviceType deviceTypeView = (deviceView.GetTabItemByName("RoleDeviceTypes")).Content as RoleDeviceType;

            // The end point rows are cleared so each call rebuilds exactly one row per current end
            // point.
            deviceTypeView.DeviceTypes.Children.Clear();

            deviceTypeView.RoleDeviceTypeGrid.Children.Add(SetRoleTypeLabelControl(deviceView));

            foreach (EndPointViewModel endPoint in deviceView.DeviceDataModel.EndPoints)
            {
                deviceTypeView.DeviceTypes.Children.Add(SetDeviceTypeLabelControl(deviceView, endPoint));
            }

            // Striping runs after all rows exist, so the alternation follows their final order.
            GeneralControlUtils.SetAlternatingBackgroundColor(deviceTypeView.DeviceTypes);
        }

        public static DeviceRoleTypeListItem SetRoleTypeLabelControl(DeviceView deviceView)
        {
            DeviceRoleTypeListItem returnValue = new DeviceRoleTypeListItem(deviceView);
            Grid.SetColumn(returnValue, 0);
            Grid.SetRow(returnValue, 0);
            return returnValue;
        }

        public static DeviceEndPointListItem SetDeviceTypeLabelControl(DeviceView device, EndPointViewModel endPoint)
        {
            return new DeviceEndPointListItem(device, endPoint);
        }


        #endregion Common DeviceView Methods

        #region CommandClass DeviceView Methods

        public static void GetCommandClassViews(DeviceView deviceView)
        {
            TabItem NewCommandClassView = new TabItem();
            deviceView.DeviceTabControl.Items.Add(NewCommandClassView);
            NewCommandClassView.Name = "CommandClasses";
            NewCommandClassView.Header = "Command Classes";

            CommandClasses commandClassView = new CommandClasses(deviceView);

            NewCommandClassView.Content = commandClassView;

            UpdateCommandClassList(deviceView);
        }

        private static void SetCommandClassesListHeader(DeviceView deviceView, CommandClasses commandClassesView)
        {
            // The header cell at row 0, column 0 is created only once; a later refresh finds it
            // and leaves it in place.
            var x = commandClassesView.CommandClassesGrid.Children.Cast<UIElement>().FirstOrDefault(x => Grid.GetRow(x) == 0 && Grid.GetColumn(x) == 0);

            if (x == null)
            {
                var clLabelStyle = Application.Current.Resources["CommandClassListHeaderLabel"] as Style;
                var sBorderCheckbox = Application.Current.Resources["BorderCheckBox"] as Style;

                var cBorderHeight = 40;

                var clHeader = new Border()
                {
                    Style = sBorderCheckbox,
                    BorderThickness = new Thickness(0, 0, 1, 0),
                };

                var clHeaderLabel = new Label()
                {
                    Style = clLabelStyle,
                    Height = cBorderHeight,
                    Content = "Command Class"
                };

                clHeader.Child = clHeaderLabel;

                Grid.SetColumn(clHeader, 0);
                Grid.SetRow(clHeader, 0);
                commandClassesView.CommandClassesGrid.Children.Add(clHeader);

            }

            // Create Command Class Header ON EndPointName
            commandClassesView.EndPointNames.EndPoints.Children.Clear();

            foreach (EndPointViewModel ep in deviceView.DeviceDataModel.EndPoints)
            {
                var epHeader = new CommandClassEndpointHeader(true, true);
                epHeader.SetColumnWidth(120);

                epHeader.EndPointName.Content = ep.Name;
                commandClassesView.EndPointNames.EndPoints.Children.Add(epHeader);
            }
        }

        public static void UpdateCommandClassList(DeviceView deviceView)
        {
            try
            {
                // Needs the "CommandClasses" tab set up by GetCommandClassViews.
                var commandClassView = (deviceView.GetTabItemByName("CommandClasses")).Content as CommandClasses;

                var commandClassList = commandClassView.CommandClassesStackPanel;
                var commandClassNamesList = commandClassView.CommandClassesNamesStackPanel;


                // Only use command classes of the rootdevice as a base
                var sortedCCList = deviceView.DeviceDataModel.EndPoints[0].SupportedCommandClasses.OrderBy(cc => cc.Name).ToList();

                // First clear all controls
                commandClassList.Children.Clear();
                commandClassNamesList.Children.Clear();

                // Runs after clearing, so the end point headers match the current end point list.
                SetCommandClassesListHeader(deviceView, commandClassView);

                foreach (CommandClassModel cc in sortedCCList)
                {
                    // Only command classes the model reports as used get a row. The name stack and
                    // the checkbox stack each get one row per class in the same order, so their
                    // rows line up by index.
                    if (deviceView.DeviceDataModel.IsCommandClassUsed(cc.CommandClassId))
                    {
                        // The name label is built from the root's model looked up by id, while the
                        // checkbox row uses the sorted entry itself.
                        CommandClassModel SupportedCCModel = deviceView.DeviceDataModel.GetCommandClassModelFromRoot(cc.CommandClassId);

                        commandClassNamesList.Children.Add(NewCommandClassNameLabel(SupportedCCModel, deviceView));
                        commandClassList.Children.Add(NewCommandClassListItem(cc, deviceView));
                    }

                }

                // Set only after a full rebuild; an exception before this point leaves the flag as
                // it was and goes on to the caller.
                commandClassView.CommandClassListUpdated = true;


                // Both stacks get the same striping, so rows at the same index alternate together.
                GeneralControlUtils.SetAlternatingBackgroundColor(commandClassNamesList);
                GeneralControlUtils.SetAlternatingBackgroundColor(commandClassList);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        private static CommandClassListItemButtons NewCommandClassNameLabel(CommandClassModel commandClass, DeviceView deviceView)
        {
            var rowStackPanel = new StackPanel();
            rowStackPanel.Height = 40;
            rowStackPanel.Orientation = Orientation.Horizontal;

            var ccLabelStyle = Application.Current.Resources["CommandClassTabListItemLabel"] as Style;

            var ccLabel = new Label()
            {
                Style = ccLabelStyle,
                Height = 40,
                Content = commandClass.GetDisplayName(true)
            };

            Grid.SetColumn(ccLabel, 0);

            // The label goes into the button control's own grid, so the name appears inside that
            // control.
            var ccButtonControl = new CommandClassListItemButtons(deviceView, commandClass.CommandClassId, commandClass.GetDisplayName(true), commandClass.HasParameter);
            ccButtonControl.Grid.Children.Add(ccLabel);

            return ccButtonControl;
        }

        private static CommandClassListItem NewCommandClassListItem(CommandClassModel commandClass, DeviceView deviceView)
        {
            var epCheckBoxStyle = Application.Current.Resources["CommandClassEndPointCheckbox"];
            var ccCheckBoxStyle = Application.Current.Resources["CommandClassCheckBox"];

            CommandClassListItem ccControl = new CommandClassListItem(deviceView, commandClass.CommandClassId, commandClass.GetDisplayName(true), commandClass.HasParameter);

            foreach (EndPointViewModel ep in deviceView.DeviceDataModel.EndPoints)
            {
                // An end point gets a checkbox only if it lists this command class id.
                var cc = ep.SupportedCommandClasses.Find(s => s.CommandClassId == commandClass.CommandClassId);

                if (cc != null)
                {
                    var newSupportedCC = new CommandClassCheckBox(cc, 120, true);
                    ccControl.EndPoints.Children.Add(newSupportedCC);

                    // On non-root end points, ids in CommandClassesForbiddenOnEndPoints are forced
                    // unchecked and disabled and get an explanatory tooltip. The required-class
                    // checks below apply only when this rule does not.
                    if (!ep.IsRootDevice && EmulatorFrontendManager.CommandClassesForbiddenOnEndPoints.Contains(commandClass.CommandClassId))
                    {
                        newSupportedCC.CommandClassEndPointCheckBox.IsChecked = false;
                        newSupportedCC.CommandClassEndPointCheckBox.IsEnabled = false;
                        newSupportedCC.ToolTip = GlobalMessages.Utils.DeviceViewUtils.OnlyAllowedOnRootDeviceToolTip;
                    }
                    else
                    {
                        //IF Association
                        if (cc.CommandClassId == 0x85 && cc.IsOnRoot && deviceView.DeviceDataModel.IsAssociationCommandClassRequired())
                        {
                            // When the model reports this class as required and the class is on
                            // the root, its box is forced checked and locked so it cannot be
                            // cleared. The same pattern follows for ids 0x60 and 0x5D.
                            newSupportedCC.CommandClassEndPointCheckBox.IsChecked = true;
                            newSupportedCC.CommandClassEndPointCheckBox.IsEnabled = false;
                        }

                        //IF MULTICHANNEL
                        if (cc.CommandClassId == 0x60 && cc.IsOnRoot && deviceView.DeviceDataModel.IsMultiChannelCommandClassRequired())
                        {
                            newSupportedCC.CommandClassEndPointCheckBox.IsChecked = true;
                            newSupportedCC.CommandClassEndPointCheckBox.IsEnabled = false;
                        }

                        //IF AntiTheft
                        if (cc.CommandClassId == 0x5D && cc.IsOnRoot && deviceView.DeviceDataModel.IsAntiTheftCommandClassRequired())
                        {
                            newSupportedCC.CommandClassEndPointCheckBox.IsChecked = true;
                            newSupportedCC.CommandClassEndPointCheckBox.IsEnabled = false;
                        }

                    }

                }
            }

            // While the device is connected, selection is disabled for the whole row; this is
            // applied after the per-box locks above.
            ccControl.EnableDisableSelection(!deviceView.DeviceDataModel.Connected);

            return ccControl;
        }
        #endregion CommandClass DeviceView Methods

        #region Serial Device
        public static void UpdateSerialDeviceComboboxes()
        {
            // BeginInvoke queues the refresh onto the main window's UI thread, so callers on any
            // thread return before the update runs.
            EmulatorFrontendManager.Instance.MainWindow.Dispatcher.BeginInvoke(new Action(() =>
            {
                foreach (TabItem tab in EmulatorFrontendManager.Instance.MainWindow.DevicesTabControl.Items)
                {
                    DeviceView dv = tab.Content as DeviceView;
                    DeviceTabHeader dth = tab.Header as DeviceTabHeader;
                    // Only tabs whose content is a DeviceView and whose header is a
                    // DeviceTabHeader are refreshed; other tabs are skipped.
                    if (dv != null && dth != null)
                    {
                        dv.UpdateSerialDevicesComboBinding();
                    }
                }
            }));
        }
        #endregion Serial Device
    }
}
