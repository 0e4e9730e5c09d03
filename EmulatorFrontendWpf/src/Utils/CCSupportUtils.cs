/*
 * Builds the editor controls for a command class model from the attributes on the public
 * properties of its support data object. It also converts values between those properties and the
 * byte arrays of parameter view models, in both directions. SetPropertyUi creates the view models
 * through Create, which adds them to the model's Parameters list.
 * SetXmlDataParameterValuesToCCSupportData later finds them there by name and Param instance, so
 * it depends on SetPropertyUi having run on the same model. The models themselves are assembled by
 * scanning loaded assemblies for support classes and support data classes. Definitions, the edit
 * window and backend updates are all reached through EmulatorFrontendManager.Instance.
 */
using EmulatorFrontendWpf.Classes;
using EmulatorFrontendWpf.Controls;
using EmulatorFrontendWpf.Controls.CommandParameters;
using EmulatorFrontendWpf.Controls.CommandParameters.AssociationGroupInfo;
using EmulatorFrontendWpf.Controls.CommandParameters.BarrierOperator;
using EmulatorFrontendWpf.Controls.CommandParameters.CentralScene;
using EmulatorFrontendWpf.Controls.CommandParameters.ColorSwitch;
using EmulatorFrontendWpf.Controls.CommandParameters.Configuration;
using EmulatorFrontendWpf.Controls.CommandParameters.FirmwareUpdateMd;
using EmulatorFrontendWpf.Controls.CommandParameters.Indicator;
using EmulatorFrontendWpf.Controls.CommandParameters.Meter;
using EmulatorFrontendWpf.Controls.CommandParameters.MultilevelSensor;
using EmulatorFrontendWpf.Controls.CommandParameters.Notification;
using EmulatorFrontendWpf.Controls.CommandParameters.SimpleAvControl;
using EmulatorFrontendWpf.Controls.CommandParameters.SoundSwitch;
using EmulatorFrontendWpf.Controls.CommandParameters.ThermostatOperatingState;
using EmulatorFrontendWpf.Controls.CommandParameters.ThermostatSetpointControl;
using EmulatorFrontendWpf.Controls.CommandParameters.UserCode;
using EmulatorFrontendWpf.Controls.CommandParameters.Version;
using EmulatorFrontendWpf.Controls.CommandParameters.WindowCovering;
using EmulatorFrontendWpf.Manager;
using EmulatorFrontendWpf.Models;
using static EmulatorFrontendWpf.Utils.ControlUtils.NestedControlUtils;
using EmulatorFrontendWpf.ViewModels;
using JsonRPC.Shared.Models.EmulatedDevice;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using Utils.UI;
using Utils.UI.Bind;
using Zats.Services;
using Zats.Services.CommandClassesImpl;
using ZWave.Xml.Application;

namespace EmulatorFrontendWpf.Utils
{
    /// <summary>
    /// Holds only static helpers; its one piece of static state is the NotToBeConsidered name list.
    /// </summary>
    public static class CCSupportUtils
    {
        /// <summary>
        /// Rebuilds the controls for a command class model from scratch. CCPropertyControls and
        /// Parameters are emptied first, then filled with the endpoint header, the Basic mapping
        /// combobox and one control per matching property attribute, and finally sorted by
        /// OrderNumber. When the model has no support data, nothing is cleared or built. configMode
        /// and nestedControlSelection are only passed on to the Basic combobox and the nested
        /// control.
        /// </summary>
        public static void SetPropertyUi(CommandClassModel commandClassModel, ControlUtils.NestedControlUtils.ControlMode configMode, Dictionary<string, int> nestedControlSelection = null)
        {
            if (commandClassModel.CommandClassSupportData != null)
            {
                // Parameters has to be emptied together with the controls. Create appends to it on
                // every build, and SetXmlDataParameterValuesToCCSupportData takes the first match
                // it finds. Without this clear, a second build would leave the old view models in
                // front of the new ones.
                commandClassModel.CCPropertyControls.Clear();
                commandClassModel.Parameters.Clear();
                // With no parent endpoint, the header and the Basic combobox are skipped, but the
                // property controls below are still built.
                EndPointViewModel endpointViewModel = commandClassModel.Parent;
                if (endpointViewModel != null)
                {
                    // The root endpoint and Basic cannot themselves be mapped to root, so they get
                    // a plain header without a checkbox.
                    if (endpointViewModel.IsRootDevice || commandClassModel.CommandClassId == 0x20)
                    {
                        CommandClassEndpointHeader mapToRootControl = new CommandClassEndpointHeader(false, false);
                        commandClassModel.MapToRootControl = mapToRootControl;
                    }
                    else if (endpointViewModel.Parent.EndPoints.FindAll(x => x.IsCommandClassUsed(commandClassModel.CommandClassId)).Count > 1)
                    {
                        // The checkbox is offered only when more than one endpoint of the device
                        // uses this class id. With a single user, neither branch runs and
                        // MapToRootControl keeps the value it had before this call.
                        CommandClassCheckBox mapToRootControl = new CommandClassCheckBox(commandClassModel, 300, false);
                        Binding binding = new Binding();
                        binding.Source = commandClassModel;
                        binding.Path = new PropertyPath("MapToRoot");
                        // A TwoWay binding with the PropertyChanged trigger writes the checkbox
                        // state into the model's MapToRoot as soon as it changes, rather than when
                        // the control loses focus.
                        binding.Mode = BindingMode.TwoWay;
                        binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                        mapToRootControl.CommandClassEndPointCheckBox.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, binding);
                        // Both events call the same handler, so the edit window rebuilds its root
                        // view on every change.
                        mapToRootControl.CommandClassEndPointCheckBox.Checked += SetRootUi;
                        mapToRootControl.CommandClassEndPointCheckBox.Unchecked += SetRootUi;
                        mapToRootControl.ParamEditType = EditType.ReadWrite;
                        commandClassModel.MapToRootControl = mapToRootControl;
                    }
                    if (commandClassModel.CommandClassId == 0x20)
                    {
                        // The candidate list is built once, here, from the classes currently
                        // selected on the endpoint. Selecting or clearing a class later does not
                        // change the items until the controls are rebuilt.
                        List<CommandClassModel> basicMappingCapableCCs = CCSupportUtils.GetBasicMappingCapableCCs(endpointViewModel);
                        CommandClassListCombobox basicCC_combobox = new CommandClassListCombobox();
                        basicCC_combobox.Name = "BasicMappingComboBox";
                        basicCC_combobox.Tag = "Mapped Command Class";
                        basicCC_combobox.UiId = "MappedCommandClass";
                        basicCC_combobox.ParamEditType = EditType.ReadWrite;
                        // Editable only in Configure mode; in Runtime mode the selection can only
                        // be seen.
                        basicCC_combobox.SetEnabled(configMode == ControlMode.Runtime, configMode == ControlMode.Configure);
                        // The items are the CommandClassModel objects themselves, so the
                        // preselection below can hand one of them straight to SelectedItem.
                        basicCC_combobox.ComboBox.ItemsSource = basicMappingCapableCCs;
                        // Looked up through commandClassModel.Parent, the same endpoint as
                        // endpointViewModel. If the endpoint config has no Basic entry, the
                        // combobox starts with no selection.
                        CommandClassConfig basicEPConfig = commandClassModel.Parent.EndPointConfig.CommandClassConfigs.Find(ccc => ccc.CommandClassId == commandClassModel.CommandClassId);
                        // Bind to existing/active Basic-mapping options
                        if (basicEPConfig != null)
                        {
                            // Preselects the command class whose data key the Basic config already
                            // shares, which is the key SetBasicData writes.
                            CommandClassModel mappedCCModel = basicMappingCapableCCs.Find(cc => cc.CommandClassConfig.DataKey == basicEPConfig.DataKey);
                            // Find returns the first candidate with an equal key, so when several
                            // share it, the earliest in the endpoint's list is shown. With no
                            // match, the combobox stays unselected.
                            if (mappedCCModel != null)
                            {
                                basicCC_combobox.ComboBox.SelectedItem = mappedCCModel;
                            }
                        }
                        // The combobox is added before any attribute-driven control, and its
                        // OrderNumber is not set here. Its final position therefore depends on how
                        // its default OrderNumber compares with the others at the sort.
                        commandClassModel.CCPropertyControls.Add(basicCC_combobox);
                        // The combobox is still added when empty, only hidden, so its place in the
                        // list stays the same.
                        if (basicMappingCapableCCs != null && basicMappingCapableCCs.Count == 0)
                        {
                            // In WPF, Hidden (unlike Collapsed) still reserves layout space, so
                            // the surrounding layout is the same whether or not there are
                            // candidates.
                            basicCC_combobox.Visibility = Visibility.Hidden;
                        }
                    }
                }
                // Reflection does not promise any particular order of properties. This is why
                // every control carries an OrderNumber and the list is sorted at the end.
                PropertyInfo[] props = commandClassModel.CommandClassSupportData.GetType().GetProperties();
                for (int i_prop = 0; i_prop < props.Length; i_prop++)
                {
                    PropertyInfo propertyInfo = props[i_prop];
                    // A property may carry several of these attributes, and each matching one
                    // produces its own control. One property can therefore appear more than once
                    // in the editor.
                    List<Attribute> attibutes = propertyInfo.GetCustomAttributes().ToList();
                    if (attibutes != null)
                    {
                        foreach (var attribute in attibutes)
                        {
                            // Attributes are matched by type name and then cast, so a differently
                            // named attribute class is ignored even if it derives from one of
                            // these.
                            if (attribute.GetType().Name == "ParameterSeparatorAttribute")
                            {
                                try
                                {
                                    // The cast needs the attribute to be the exact type imported
                                    // here. A same-named attribute class from another namespace
                                    // passes the name test, fails this cast with
                                    // InvalidCastException, and the catch rethrows it.
                                    ParameterSeparatorAttribute parameterSeparator = (ParameterSeparatorAttribute)attribute;
                                    // Only parameters whose [MinVersion, MaxVersion] window
                                    // contains the model version get a control.
                                    if (commandClassModel.Version < parameterSeparator.MinVersion || commandClassModel.Version > parameterSeparator.MaxVersion)
                                    {
                                        // The continue sits inside the attribute loop, so it skips
                                        // only this attribute; the other attributes on the same
                                        // property are still processed.
                                        continue;
                                    }
                                    // The separator's key and UiId are the property name with a
                                    // leading underscore. This keeps them apart from controls
                                    // built from the same property, whose UiId is the bare
                                    // property name.
                                    ParameterSeparator separator = new ParameterSeparator("_" + propertyInfo.Name, parameterSeparator.Name);
                                    separator.UiId = "_" + propertyInfo.Name;
                                    separator.OrderNumber = parameterSeparator.OrderNumber;
                                    commandClassModel.CCPropertyControls.Add(separator);

                                }
                                catch (Exception ex)
                                {
                                    throw ex;
                                }
                            }
                            else if (attribute.GetType().Name == "CustomDataParameterAttribute")
                            {
                                try
                                {
                                    CustomDataParameterAttribute customDataParameter = (CustomDataParameterAttribute)attribute;
                                    if (commandClassModel.Version < customDataParameter.MinVersion || commandClassModel.Version > customDataParameter.MaxVersion)
                                    {
                                        continue;
                                    }
                                    // Each case copies the attribute's OrderNumber and uses the
                                    // property name as UiId. Two such attributes on one property
                                    // therefore give two controls with the same UiId.
                                    switch (customDataParameter.UiControl)
                                    {
                                        case Zats.Services.CommandClassesImpl.UiControl.Button:
                                            CommandClassEventButton commandClassEventButton = new CommandClassEventButton(customDataParameter.Name, customDataParameter.Name, commandClassModel.CommandClassSupportData, customDataParameter.EditType);
                                            commandClassEventButton.UiId = propertyInfo.Name;
                                            commandClassEventButton.OrderNumber = customDataParameter.OrderNumber;
                                            // The handler closes over propertyInfo, which is
                                            // declared inside the loop body, so each button keeps
                                            // its own property. It reads
                                            // commandClassModel.CommandClassSupportData at click
                                            // time, so it acts on whatever data object the model
                                            // holds then.
                                            commandClassEventButton.EventHandler += (
                                                () =>
                                                {
                                                    // The flag is raised only for the length of one
                                                    // backend update and then cleared, so the stored
                                                    // data never keeps it set and a later update does
                                                    // not repeat the event.
                                                    propertyInfo.SetValue(commandClassModel.CommandClassSupportData, true);
                                                    UpdateBackendCommandClassSupportData(commandClassModel);
                                                    propertyInfo.SetValue(commandClassModel.CommandClassSupportData, false);
                                                    // DeviceResetLocally.Notification is the only command which is allowed to change the network IDs if the device is reset
                                                    if (commandClassModel.CommandClassSupportData is DeviceResetLocallySupportData &&
                                                        (commandClassModel.CommandClassSupportData as DeviceResetLocallySupportData).ResetDeviceOnNotification)
                                                    {
                                                        // Runs after the data has been sent and the flag
                                                        // cleared, and only for DeviceResetLocally data
                                                        // whose ResetDeviceOnNotification is set.
                                                        UpdateNetworkIds(commandClassModel);
                                                    }
                                                });
                                            commandClassModel.CCPropertyControls.Add(commandClassEventButton);
                                            break;

                                        case Zats.Services.CommandClassesImpl.UiControl.ComboBox:
                                            // The combobox receives the property by name rather
                                            // than as a PropertyInfo, and takes its choices from
                                            // the attribute's ItemsSource.
                                            CommandClassListCombobox commandClassListCombobox = new CommandClassListCombobox(
                                                customDataParameter.Name,
                                                commandClassModel.CommandClassSupportData,
                                                propertyInfo.Name,
                                                customDataParameter.ItemsSource,
                                                customDataParameter.EditType);
                                            commandClassListCombobox.UiId = propertyInfo.Name;
                                            commandClassListCombobox.OrderNumber = customDataParameter.OrderNumber;
                                            commandClassModel.CCPropertyControls.Add(commandClassListCombobox);
                                            break;

                                        case Zats.Services.CommandClassesImpl.UiControl.TextBox:
                                            // Among these cases, only the text box is given the
                                            // attribute and the PropertyInfo themselves rather
                                            // than a property name.
                                            CommandClassTextBox<CommandClassSupportData> commandClassTextBox =
                                                new CommandClassTextBox<CommandClassSupportData>(customDataParameter, propertyInfo, commandClassModel.CommandClassSupportData, customDataParameter.EditType);
                                            commandClassTextBox.UiId = propertyInfo.Name;
                                            commandClassTextBox.OrderNumber = customDataParameter.OrderNumber;
                                            commandClassModel.CCPropertyControls.Add(commandClassTextBox);
                                            break;

                                        case Zats.Services.CommandClassesImpl.UiControl.ReadOnlyList:
                                            // Unlike the other cases, the property's current value
                                            // is read here through reflection and handed to the
                                            // control, instead of the property name.
                                            CommandClassListCheckbox commandClassListCheckbox = new CommandClassListCheckbox(
                                                customDataParameter.Name,
                                                commandClassModel.CommandClassSupportData,
                                                propertyInfo.GetValue(commandClassModel.CommandClassSupportData),
                                                customDataParameter.EditType,
                                                false);
                                            commandClassListCheckbox.UiId = propertyInfo.Name;
                                            commandClassListCheckbox.OrderNumber = customDataParameter.OrderNumber;
                                            commandClassModel.CCPropertyControls.Add(commandClassListCheckbox);
                                            break;

                                        case Zats.Services.CommandClassesImpl.UiControl.CheckBox:
                                            // Bound through the property name, like the combobox;
                                            // the data object comes from the model and the edit
                                            // type from the attribute.
                                            CommandClassCheckBox commandClassCheckBox =
                                                new CommandClassCheckBox(customDataParameter.Name, commandClassModel.CommandClassSupportData, propertyInfo.Name, customDataParameter.EditType);
                                            commandClassCheckBox.UiId = propertyInfo.Name;
                                            commandClassCheckBox.OrderNumber = customDataParameter.OrderNumber;
                                            commandClassModel.CCPropertyControls.Add(commandClassCheckBox);
                                            break;

                                        // None and any unknown kind add nothing, so the property
                                        // is not shown.
                                        case Zats.Services.CommandClassesImpl.UiControl.None:
                                        default:
                                            break;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    throw ex;
                                }
                            }
                            else if (attribute.GetType().Name == "XmlDataParameterAttribute")
                            {
                                try
                                {
                                    CommandClass currentCommandClass = null;
                                    Command currentCommand = null;
                                    // The version used for the definitions lookup starts as the
                                    // model's own version. It is replaced only in the Anti-Theft
                                    // Unlock case below.
                                    byte commandClassVersion = commandClassModel.Version;
                                    XmlDataParameterAttribute xmlDataParameterAttribute = (XmlDataParameterAttribute)attribute;
                                    // Anti-Theft Unlock doesn't have version dependent commands
                                    // so we need to retrieve command class version from Anti-Theft
                                    if (commandClassModel.CommandClassId == 0x7E)
                                    {
                                        // When the endpoint has no Anti-Theft model, neither
                                        // version window is checked, and the Unlock model's own
                                        // version is used for the lookup.
                                        var antiTheftCommandClassModel = commandClassModel.Parent.GetCommandClassModel(0x5D);
                                        if (antiTheftCommandClassModel != null)
                                        {
                                            if (antiTheftCommandClassModel.Version < xmlDataParameterAttribute.MinVersion
                                                || antiTheftCommandClassModel.Version > xmlDataParameterAttribute.MaxVersion)
                                            {
                                                continue;
                                            }
                                            commandClassVersion = antiTheftCommandClassModel.Version;
                                        }
                                    }
                                    else if (commandClassModel.Version < xmlDataParameterAttribute.MinVersion
                                             || commandClassModel.Version > xmlDataParameterAttribute.MaxVersion)
                                    {
                                        continue;
                                    }

                                    // All definition lookups go through the shared
                                    // ZWaveDefinitions on the manager. The Param objects found
                                    // here are the instances that
                                    // SetXmlDataParameterValuesToCCSupportData later compares by
                                    // reference.
                                    var zwaveDefinition = EmulatorFrontendManager.Instance.ZWaveDefinitions;
                                    // The class id comes from the attribute, not from the model,
                                    // so a property can take its parameter layout from another
                                    // command class's definition.
                                    currentCommandClass = zwaveDefinition.FindCommandClass(xmlDataParameterAttribute.CommandClassId, commandClassVersion);
                                    // If the class at that version, or the command, is not in the
                                    // definitions, the property gets no control and no parameter
                                    // view model, and nothing is thrown.
                                    if (currentCommandClass != null)
                                    {
                                        currentCommand = zwaveDefinition.FindCommand(currentCommandClass, xmlDataParameterAttribute.CommandId);
                                        if (currentCommand != null)
                                        {
                                            // ParamIds is a path into the command's nested
                                            // parameters, resolved as described on GetParam.
                                            Param param = GetParam(currentCommand, xmlDataParameterAttribute.ParamIds);
                                            // The model is passed both as the owning command class
                                            // and as the parent view model. The new root parameter
                                            // is therefore appended to
                                            // commandClassModel.Parameters, its children go to the
                                            // root, and all of them get the property name as UiId.
                                            ParameterViewModel parameter = Create(commandClassModel, commandClassModel, param, EmulatorFrontendManager.Instance.MainWindow.SubscribeCollectionFactory, zwaveDefinition, xmlDataParameterAttribute.EditType, propertyInfo.Name);
                                            // The property's current value is copied into the view
                                            // model only after Create has built the children. The
                                            // conversion to bytes follows the type rules of
                                            // SetValueToParam.
                                            SetValueToParam(propertyInfo, parameter, commandClassModel);

                                            // The template selector is looked up from the
                                            // application resources by key each time a parameter
                                            // control is built.
                                            var templatesSelector = (ZWaveDefinitionItemTemplateSelector)System.Windows.Application.Current.Resources["ZWaveDefinitionItemTemplateSelector"];
                                            var commandParameterControl = new CommandParameterControl();
                                            // The template is chosen from the parameter view
                                            // model, with the new control passed as the container.
                                            DataTemplate template = templatesSelector.SelectTemplate(parameter, commandParameterControl);

                                            // The label text goes into Tag, and the UiId is the
                                            // one Create set, which is the property name.
                                            commandParameterControl.Tag = parameter.Text;
                                            commandParameterControl.UiId = parameter.UiId;
                                            commandParameterControl.OrderNumber = xmlDataParameterAttribute.OrderNumber;
                                            // Column width is 300 when the model asks for wide
                                            // columns and 160 otherwise.
                                            commandParameterControl.SetColumnWidth(commandClassModel.WideColumnsNeeded ? 300d : 160d);
                                            commandParameterControl.ParamEditType = parameter.EditType;
                                            commandParameterControl.List.ItemTemplate = template;
                                            commandParameterControl.List.DataContext = parameter;
                                            // The list always holds the single root parameter; its
                                            // children are drawn by the template.
                                            commandParameterControl.List.ItemsSource = new List<ParameterViewModel> { parameter };
                                            commandClassModel.CCPropertyControls.Add(commandParameterControl);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    throw ex;
                                }
                            }
                            else if (attribute.GetType().Name == "NestedControlAttribute")
                            {
                                // The nested control is picked by command class id, not by the
                                // property, so two NestedControl attributes on one model would add
                                // two controls of the same kind.
                                var attrib = (NestedControlAttribute)attribute;
                                // This branch checks the version window with one inclusive test
                                // instead of a continue; the effect is the same as in the branches
                                // above.
                                if (commandClassModel.Version >= attrib.MinVersion && commandClassModel.Version <= attrib.MaxVersion)
                                {
                                    var nestedControl = GetNestedControl(commandClassModel, configMode, nestedControlSelection);
                                    nestedControl.OrderNumber = attrib.OrderNumber;
                                    commandClassModel.CCPropertyControls.Add(nestedControl);
                                }
                            }
                        }
                    }
                }
                // Controls are added in attribute order and sorted once here; equal OrderNumbers
                // keep the order they were added in, because OrderBy is stable.
                commandClassModel.CCPropertyControls = commandClassModel.CCPropertyControls.OrderBy(cc => cc.OrderNumber).ToList();
            }
        }

        #region Nested UI controls

        /// <summary>
        /// Returns null for any command class other than the three association kinds; the caller
        /// then adds a null control.
        /// </summary>
        private static NestedControlBase CreateAssociationPropertiesUi(CommandClassModel commandClassModel, ControlMode configMode, NestedControlBase nestedControl)
        {
            // Association, Association Group Info and Multi Channel Association all get the same
            // AssociationConfig editor over AssociationSupportData, with configMode passed through
            // unchanged.
            if (commandClassModel.CommandClassId == (byte)CommandClassId.Association ||
                commandClassModel.CommandClassId == (byte)CommandClassId.AssociationGrpInfo ||
                commandClassModel.CommandClassId == (byte)CommandClassId.MultiChannelAssociation)
            {
                var associationSupportData = commandClassModel.CommandClassSupportData as AssociationSupportData;
                // A missing group list is replaced with an empty one before the editor is built.
                if (associationSupportData.AssociationGroups == null)
                {
                    associationSupportData.AssociationGroups = new List<AssociationGroupEx>();
                }
                // GetCommandClassModels gives these three models one shared support data object,
                // so the group list set up here is the same list in all three editors.
                nestedControl = new AssociationConfig(associationSupportData, commandClassModel, configMode);
                return nestedControl;
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Forwards to the edit window only while one is open; with no window, the call does
        /// nothing.
        /// </summary>
        public static void SetRootMapping(CommandClassModel commandClassModel)
        {
            if (EmulatorFrontendManager.Instance.EditCommandClassWindow != null)
            {
                EmulatorFrontendManager.Instance.EditCommandClassWindow.SetRootMapping(commandClassModel);
            }
        }

        /// <summary>
        /// Has the routed event handler signature so it can be attached to both Checked and
        /// Unchecked. sender and the event args are not read.
        /// </summary>
        public static void SetRootUi(object sender, RoutedEventArgs e)
        {
            if (EmulatorFrontendManager.Instance.EditCommandClassWindow != null)
            {
                EmulatorFrontendManager.Instance.EditCommandClassWindow.SetRootUi();
            }
        }

        /// <summary>
        /// Converts a support data property into the byte array of a parameter view model, choosing
        /// the encoding by the property's declared type. SetValueToCCSupportData does the reverse
        /// for the same types. A type with no branch here, and the cases noted below, leave Value
        /// as it was.
        /// </summary>
        public static void SetValueToParam(PropertyInfo propertyInfo, ParameterViewModel parameterViewModel, CommandClassModel commandClassModel)
        {
            if (propertyInfo.PropertyType == typeof(bool))
            {
                // A bool is stored as one byte, 1 or 0.
                parameterViewModel.Value = new byte[] { Convert.ToByte(propertyInfo.GetValue(commandClassModel.CommandClassSupportData)) };
                return;
            }
            else if (propertyInfo.PropertyType == typeof(byte[]))
            {
                parameterViewModel.Value = (byte[])propertyInfo.GetValue(commandClassModel.CommandClassSupportData);
                return;
            }
            else if (propertyInfo.PropertyType == typeof(byte))
            {
                parameterViewModel.Value = new byte[] { (byte)propertyInfo.GetValue(commandClassModel.CommandClassSupportData) };
                return;
            }
            else if (propertyInfo.PropertyType == typeof(UInt16))
            {
                // BitConverter uses the host byte order, which is little-endian on the usual .NET
                // platforms, so 0x1234 becomes 34 12.
                parameterViewModel.Value = BitConverter.GetBytes((UInt16)propertyInfo.GetValue(commandClassModel.CommandClassSupportData));
                return;
            }
            else if (propertyInfo.PropertyType == typeof(UInt32))
            {
                // GetBytes returns four bytes in host order; on a little-endian host, 0x00ABCDEF
                // gives EF CD AB 00, and the 24-bit case then picks bytes 2, 1 and 0.
                byte[] values = BitConverter.GetBytes((UInt32)propertyInfo.GetValue(commandClassModel.CommandClassSupportData));
                if (parameterViewModel.Bits == 24)
                {
                    // A 24-bit parameter takes only the low three bytes, reordered most
                    // significant first; for 0x00ABCDEF on a little-endian host that is AB CD EF.
                    // Any other bit width leaves Value unchanged.
                    parameterViewModel.Value = new byte[] { values[2], values[1], values[0] };
                    return;
                }
            }
            else if (propertyInfo.PropertyType == typeof(IList<byte>) || propertyInfo.PropertyType == typeof(List<byte>))
            {
                // The value is cast to List<byte> even when the declared type is IList<byte>, so
                // it must be a List at run time.
                parameterViewModel.Value = ((List<byte>)propertyInfo.GetValue(commandClassModel.CommandClassSupportData)).ToArray();
                return;
            }
            else if (propertyInfo.PropertyType.IsGenericType && propertyInfo.PropertyType.GetGenericTypeDefinition() == typeof(List<>))
            {
                // Only a List whose element type is an enum is handled; a list of any other
                // element type leaves Value unchanged.
                if (propertyInfo.PropertyType.GetGenericArguments()[0].IsEnum)
                {
                    IList l = (IList)propertyInfo.GetValue(commandClassModel.CommandClassSupportData);
                    if (l != null)
                    {
                        // maxValue starts at -1 so that a list holding only the value 0 still
                        // counts as non-empty. That list gives one bit, one byte, and the value
                        // 0x01.
                        var maxValue = -1;
                        foreach (var item in l)
                        {
                            // Unboxing a boxed enum with (byte) succeeds only when the enum's
                            // underlying type is byte; for any other underlying type the cast
                            // throws InvalidCastException.
                            if (maxValue < (byte)item)
                            {
                                maxValue = (byte)item;
                            }
                        }
                        // An empty list leaves maxValue at -1, and Value is then not written at
                        // all.
                        if (maxValue > -1)
                        {
                            // Each enum item sets the bit at its own numeric value, so the list
                            // {1, 9} gives a 10-bit array and two bytes, 0x02 0x02. Items are cast
                            // to byte, so enum values above 255 do not fit this encoding.
                            BitArray bitArray = new BitArray(maxValue + 1);
                            foreach (var item in l)
                            {
                                bitArray.Set((byte)item, true);
                            }
                            // Rounds the bit count up to whole bytes: 10 bits need (10 - 1) / 8 +
                            // 1 = 2 bytes.
                            var bytes = new byte[(bitArray.Length - 1) / 8 + 1];
                            // BitArray.CopyTo into a byte array puts bit 0 of the array into the
                            // lowest bit of the first byte. This is the layout that
                            // SetValueToCCSupportData decodes.
                            bitArray.CopyTo(bytes, 0);
                            parameterViewModel.Value = bytes;
                            return;
                        }
                    }
                }
            }
            else if (propertyInfo.PropertyType.BaseType == typeof(System.Enum))
            {
                // Enum properties use the same unboxing cast, so they are stored as one byte
                // holding the numeric value, and only byte-based enums pass the cast.
                parameterViewModel.Value = new byte[] { (byte)propertyInfo.GetValue(commandClassModel.CommandClassSupportData) };
                return;
            }
        }

        /// <summary>
        /// Writes the bytes of a parameter view model back into a support data property, the
        /// reverse of SetValueToParam, again choosing the decoding by declared type. Some branches
        /// first replace a null Value with zeros in the view model; others need Value to be set.
        /// Types with no branch leave the property unchanged.
        /// </summary>
        public static void SetValueToCCSupportData(PropertyInfo propertyInfo, ParameterViewModel parameterViewModel, CommandClassModel commandClassModel)
        {
            if (propertyInfo.PropertyType == typeof(bool))
            {
                // Any nonzero first byte reads as true.
                propertyInfo.SetValue(commandClassModel.CommandClassSupportData, (parameterViewModel.Value[0] == 0) ? false : true);
                return;
            }
            else if (propertyInfo.PropertyType == typeof(byte[]))
            {
                // The byte array property receives whatever Value holds, including null.
                propertyInfo.SetValue(commandClassModel.CommandClassSupportData, parameterViewModel.Value);
                return;
            }
            else if (propertyInfo.PropertyType == typeof(byte))
            {
                // A null Value is replaced with zeros in the view model itself, so the property
                // becomes 0 and the screen shows 0 too.
                if (parameterViewModel.Value == null)
                {
                    parameterViewModel.Value = new byte[1];
                }
                propertyInfo.SetValue(commandClassModel.CommandClassSupportData, parameterViewModel.Value[0]);
                return;
            }
            else if (propertyInfo.PropertyType == typeof(UInt16))
            {
                if (parameterViewModel.Value == null)
                {
                    // A null Value becomes two zero bytes, so the property reads 0. BitConverter
                    // reads the first two bytes in host order, the reverse of the UInt16 branch in
                    // SetValueToParam, and needs at least two bytes.
                    parameterViewModel.Value = new byte[2];
                }
                propertyInfo.SetValue(commandClassModel.CommandClassSupportData, BitConverter.ToUInt16(parameterViewModel.Value));
                return;
            }
            else if (propertyInfo.PropertyType == typeof(UInt32))
            {
                if (parameterViewModel.Bits == 24)
                {
                    // Inverse of the 24-bit packing in SetValueToParam: bytes AB CD EF become
                    // 0x00ABCDEF. Value must hold at least three bytes; other bit widths leave the
                    // property unchanged.
                    uint propertyValue = (uint)((parameterViewModel.Value[0] << 16) | (parameterViewModel.Value[1] << 8) | (parameterViewModel.Value[2]));
                    propertyInfo.SetValue(commandClassModel.CommandClassSupportData, propertyValue);
                    return;
                }
            }
            else if (propertyInfo.PropertyType == typeof(IList<byte>) || propertyInfo.PropertyType == typeof(List<byte>))
            {
                // A null Value gives an empty list rather than null. Otherwise ToList builds a new
                // list, so later changes to the Value array do not reach the property.
                if (parameterViewModel.Value == null)
                {
                    propertyInfo.SetValue(commandClassModel.CommandClassSupportData, new List<byte>());
                }
                else
                {
                    propertyInfo.SetValue(commandClassModel.CommandClassSupportData, parameterViewModel.Value.ToList());
                }
                return;
            }
            else if (propertyInfo.PropertyType.IsGenericType && propertyInfo.PropertyType.GetGenericTypeDefinition() == typeof(List<>))
            {
                // The element type is taken from the property's own type, so the same code serves
                // a List of any enum.
                Type enumType = propertyInfo.PropertyType.GetGenericArguments()[0];
                // A fresh list is always assigned, so a null Value clears the property to an empty
                // list instead of keeping the old items.
                IList instance = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(enumType));
                if (enumType.IsEnum && parameterViewModel.Value != null)
                {
                    // Bit j of byte i stands for enum value i * 8 + j, the inverse of the bitmask
                    // built in SetValueToParam; 0x02 0x02 gives back values 1 and 9.
                    for (int i = 0; i < parameterViewModel.Value.Length; i++)
                    {
                        for (int j = 0; j < 8; j++)
                        {
                            // Shift binds tighter than &, so this tests bit j of byte i.
                            if ((parameterViewModel.Value[i] & 1 << j) != 0)
                            {
                                // Enum.ToObject does not check that the number is a defined
                                // member, so every set bit becomes an enum value, even when no
                                // named member has that number.
                                instance.Add(Enum.ToObject(enumType, (i * 8 + j)));
                            }
                        }
                    }
                }
                propertyInfo.SetValue(commandClassModel.CommandClassSupportData, instance);
            }
            else if (propertyInfo.PropertyType.BaseType == typeof(System.Enum))
            {
                if (parameterViewModel.Value != null)
                {
                    // Only the first byte is used; a null Value leaves the property unchanged.
                    var enumValue = Enum.ToObject(propertyInfo.PropertyType, parameterViewModel.Value[0]);
                    propertyInfo.SetValue(commandClassModel.CommandClassSupportData, enumValue);
                    return;
                }
            }
        }

        /// <summary>
        /// Copies the values held in the parameter view models built by SetPropertyUi back into the
        /// model's support data, one property at a time. It repeats the version filtering used
        /// there, so it visits the same properties with the same definitions and the same Param
        /// path. A change to the filtering in one method has to be matched in the other, or the
        /// lookup stops finding its parameter.
        /// </summary>
        public static void SetXmlDataParameterValuesToCCSupportData(CommandClassModel commandClassModel)
        {
            if (commandClassModel.CommandClassSupportData != null)
            {
                PropertyInfo[] props = commandClassModel.CommandClassSupportData.GetType().GetProperties();
                foreach (PropertyInfo propertyInfo in props)
                {
                    List<Attribute> attibutes = propertyInfo.GetCustomAttributes().ToList();
                    if (attibutes != null)
                    {
                        foreach (var attribute in attibutes)
                        {
                            // Separators, custom data controls and nested controls are not handled
                            // here; only values that live in parameter view models are written
                            // back.
                            if (attribute.GetType().Name == "XmlDataParameterAttribute")
                            {
                                try
                                {
                                    CommandClass currentCommandClass = null;
                                    Command currentCommand = null;
                                    byte commandClassVersion = commandClassModel.Version;
                                    XmlDataParameterAttribute xmlDataParameterAttribute = (XmlDataParameterAttribute)attribute;
                                    // Anti-Theft Unlock doesn't have version dependent commands
                                    // so we need to retrieve command class version from Anti-Theft
                                    if (commandClassModel.CommandClassId == 0x7E)
                                    {
                                        // The same Anti-Theft rule as in SetPropertyUi applies:
                                        // when the endpoint has an Anti-Theft model, its version
                                        // decides both the window check and the lookup.
                                        var antiTheftCommandClassModel = commandClassModel.Parent.GetCommandClassModel(0x5D);
                                        if (antiTheftCommandClassModel != null)
                                        {
                                            if (antiTheftCommandClassModel.Version < xmlDataParameterAttribute.MinVersion
                                                || antiTheftCommandClassModel.Version > xmlDataParameterAttribute.MaxVersion)
                                            {
                                                continue;
                                            }
                                            commandClassVersion = antiTheftCommandClassModel.Version;
                                        }
                                    }
                                    else if (commandClassModel.Version < xmlDataParameterAttribute.MinVersion
                                             || commandClassModel.Version > xmlDataParameterAttribute.MaxVersion)
                                    {
                                        continue;
                                    }

                                    var zwaveDefinition = EmulatorFrontendManager.Instance.ZWaveDefinitions;
                                    currentCommandClass = zwaveDefinition.FindCommandClass(xmlDataParameterAttribute.CommandClassId, commandClassVersion);
                                    if (currentCommandClass != null)
                                    {
                                        currentCommand = zwaveDefinition.FindCommand(currentCommandClass, xmlDataParameterAttribute.CommandId);
                                        if (currentCommand != null)
                                        {
                                            // The same ParamIds path is resolved again. As long as
                                            // the definitions return the same objects, the Param
                                            // found here is the one stored in the view model at
                                            // creation.
                                            Param param = GetParam(currentCommand, xmlDataParameterAttribute.ParamIds);
                                            // Matches on both the name and the exact Param
                                            // instance, so this only finds parameters that
                                            // SetPropertyUi created from the same definitions
                                            // object. A miss gives null here.
                                            ParameterViewModel parameter = commandClassModel.Parameters.Find(pm => pm.Name == param.Name && pm.ZWaveParam == param);
                                            SetValueToCCSupportData(propertyInfo, parameter, commandClassModel);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    throw ex;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps Basic onto another class by copying that class's data key into Basic's model config
        /// and into its endpoint config entry. Does nothing when the first argument is null or not
        /// Basic, when the model has no endpoint, or when the endpoint config lacks a Basic entry.
        /// </summary>
        public static void SetBasicData(CommandClassModel basicCommandClassModel, CommandClassModel mappedCommandClassModel)
        {
            // Only acts on a Basic model; any other model is ignored.
            if (basicCommandClassModel == null || basicCommandClassModel.CommandClassId != (byte)CommandClassId.Basic)
            {
                return;
            }
            EndPointViewModel endpoint = basicCommandClassModel.Parent;
            if (endpoint != null)
            {
                CommandClassConfig basicEPConfig = endpoint.EndPointConfig.CommandClassConfigs.Find(ccc => ccc.CommandClassId == basicCommandClassModel.CommandClassId);
                if (basicEPConfig != null)
                {
                    // Basic is mapped by sharing the data key of the mapped command class, on both
                    // the model and the endpoint config.
                    basicCommandClassModel.CommandClassConfig.DataKey = mappedCommandClassModel.CommandClassConfig.DataKey;
                    basicEPConfig.DataKey = mappedCommandClassModel.CommandClassConfig.DataKey;
                }
            }
        }

        /// <summary>
        /// paramIds is a path of up to three indexes into nested Param lists, for example {2, 0}
        /// means the first child of the third parameter. Indexes past the third are ignored, and
        /// any index out of range at the first two levels gives null.
        /// </summary>
        private static Param GetParam(Command currentCommand, byte[] paramIds)
        {
            Param param = null;
            // Each index is a byte, so it can be 0 to 255, and it must be below the Count of its
            // list. A null or empty paramIds gives null.
            if (paramIds != null && paramIds.Length > 0 && currentCommand.Param != null && currentCommand.Param.Count > paramIds[0])
            {
                param = currentCommand.Param[paramIds[0]];
                if (paramIds.Length > 1)
                {
                    // With a second index, a missing or too short child list gives null rather
                    // than falling back to the first-level param.
                    if (param.Param1 != null && param.Param1.Count > paramIds[1])
                    {
                        param = param.Param1[paramIds[1]];
                        // An out-of-range third index is not an error; the second-level param is
                        // returned instead.
                        if (paramIds.Length > 2 && param.Param1 != null && param.Param1.Count > paramIds[2])
                        {
                            param = param.Param1[paramIds[2]];
                        }
                    }
                    else
                    {
                        // Impossible use case for the current XML !!!!
                        return null;
                    }
                }
            }
            else
            {
                return null;
            }
            return param;
        }

        /// <summary>
        /// Needs both the support data and the parent endpoint to be set.
        /// </summary>
        public static string GetCommandClassSupportDataKey(CommandClassModel commandClassModel)
        {
            // The key is the support data type name followed by the endpoint string, so the same
            // data type on two endpoints gives two different keys.
            string key =
                commandClassModel.CommandClassSupportData.GetType().Name // DataModel name
                + commandClassModel.Parent.CCConfigEPString; // command class config endpoint string
            return key;
        }

        /// <summary>
        /// Only sets MapToRoot to true, so a model already marked stays marked even if its key no
        /// longer matches. Root models and models without an endpoint are left alone.
        /// </summary>
        public static void CheckForRootMaping(CommandClassModel commandClassModel, DeviceDataModel deviceDataModel)
        {
            if (commandClassModel.Parent != null && !commandClassModel.Parent.IsRootDevice)
            {
                // Endpoint 0 is taken as the root; the class counts as mapped to root when its
                // data key is the same as the root's for that id.
                var commandClassConfig = deviceDataModel.EmulatedDeviceConfig.EndPoints[0].CommandClassConfigs.Find(ccc => ccc.CommandClassId == commandClassModel.CommandClassId);
                // A null key on the root entry is excluded, so two classes that both lack a key
                // are not taken as mapped.
                if (commandClassConfig != null && commandClassConfig.DataKey != null && commandClassConfig.DataKey == commandClassModel.CommandClassConfig.DataKey)
                {
                    commandClassModel.MapToRoot = true;
                }
            }
        }

        /// <summary>
        /// With no binding flags, GetProperties returns public instance and static properties,
        /// while the object overload asks only for public instance ones. Passing a Type value
        /// selects this overload, so the properties of System.Type itself are reached only by
        /// casting to object.
        /// </summary>
        public static PropertyInfo[] ListOfPropertiesFromInstance(Type AType)
        {
            if (AType == null)
            {
                return null;
            }
            PropertyInfo[] Properties = AType.GetProperties();

            return Properties;
        }

        /// <summary>
        /// A null argument gives null, not an empty array.
        /// </summary>
        public static PropertyInfo[] ListOfPropertiesFromInstance(object InstanceOfAType)
        {
            if (InstanceOfAType == null)
            {
                return null;
            }
            PropertyInfo[] Properties = InstanceOfAType.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);

            return Properties;
        }

        /// <summary>
        /// Keyed by property name; a null argument gives null.
        /// </summary>
        public static Dictionary<string, PropertyInfo> DictionaryOfPropertiesFromInstance(object InstanceOfAType)
        {
            if (InstanceOfAType == null)
            {
                return null;
            }
            PropertyInfo[] Properties = InstanceOfAType.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            Dictionary<string, PropertyInfo> dictProperties = new Dictionary<string, PropertyInfo>();
            foreach (PropertyInfo propertyInfo in Properties)
            {
                // Dictionary.Add throws if two properties share a name, for example when a derived
                // class hides a base property with new.
                dictProperties.Add(propertyInfo.Name, propertyInfo);
            }

            return dictProperties;
        }

        /// <summary>
        /// We are filling list of CommandClassModel right from Command Class Support Classes
        /// and grabbing Utils part to have all the things that we need.
        /// So if any command class is missing from the result, it means that this method did not find 
        /// Command class support class in Command_Class_Support project.
        /// </summary>
        /// <returns>list of CommandClassModel</returns>
        public static List<CommandClassModel> GetCommandClassModels()
        {
            // Each call rescans the loaded assemblies and creates new support data objects, so the
            // returned models share no data with models from an earlier call.
            List<CommandClassModel> commandClassModels = new List<CommandClassModel>();

            List<CommandClassSupportData> commandClassSupportDatas = GetCommandClassSupportDataClasses();
            List<CCSupportReflectionData> ccSupportReflectionDatas = GetCCSupportReflectionDatas();

            foreach (CommandClassSupportData commandClassSupportData in commandClassSupportDatas)
            {
                // Support data types are paired with support classes by naming: a class X pairs
                // with data type XData.
                CCSupportReflectionData resultCCSupportReflectionData = ccSupportReflectionDatas.Find(ccRD => ((ccRD.CommandClassSupportName + "Data") == commandClassSupportData.Type));
                if (resultCCSupportReflectionData != null)
                {
                    // Each model pairs the data object with the reflection data holding the id,
                    // display name and version range read from the support class's attributes.
                    CommandClassModel commandClassModel = new CommandClassModel(commandClassSupportData, resultCCSupportReflectionData);
                    // HasParameter is stored on the reflection data object, not on the model.
                    SetHasParameters(commandClassModel);
                    commandClassModels.Add(commandClassModel);

                    // The Association data also backs Association Group Info and Multi Channel
                    // Association, so all three models share one support data instance.
                    if (commandClassModel.CommandClassId == 0x85)
                    {
                        var resultCCSupportReflectionDataAssociationGroupInfo = ccSupportReflectionDatas.Find(ccRD => ccRD.CommandClassId == 0x59);
                        // The extra models reuse commandClassSupportData, so a change made through
                        // any of the three is seen by the others.
                        CommandClassModel commandClassModelAssociationGroupInfo = new CommandClassModel(commandClassSupportData, resultCCSupportReflectionDataAssociationGroupInfo);
                        SetHasParameters(commandClassModelAssociationGroupInfo);
                        commandClassModels.Add(commandClassModelAssociationGroupInfo);

                        var resultCCSupportReflectionDataMultiChannelAssociation = ccSupportReflectionDatas.Find(ccRD => ccRD.CommandClassId == 0x8E);
                        CommandClassModel commandClassModelMultiChannelAssociation = new CommandClassModel(commandClassSupportData, resultCCSupportReflectionDataMultiChannelAssociation);
                        SetHasParameters(commandClassModelMultiChannelAssociation);
                        commandClassModels.Add(commandClassModelMultiChannelAssociation);
                    }
                    // Anti-Theft Unlock shares the Anti-Theft support data in the
                    // same way.
                    if (commandClassModel.CommandClassId == 0x5D)
                    {
                        // As with Association, the Unlock model gets the same data object as
                        // Anti-Theft.
                        var resultCCSupportReflectionDataAntiTheftUnlock = ccSupportReflectionDatas.Find(ccRD => ccRD.CommandClassId == 0x7E);
                        CommandClassModel commandClassModelAntiTheftUnlock = new CommandClassModel(commandClassSupportData, resultCCSupportReflectionDataAntiTheftUnlock);
                        SetHasParameters(commandClassModelAntiTheftUnlock);
                        commandClassModels.Add(commandClassModelAntiTheftUnlock);
                    }
                }
            }
            // Sorting by Name puts the extra models in name order, not next to the model they were
            // built from.
            commandClassModels = commandClassModels.OrderBy(ccm => ccm.Name).ToList();
            return commandClassModels;
        }

        /// <summary>
        /// This method only ever sets the flag to true, so a reflection data object once marked
        /// stays marked.
        /// </summary>
        public static void SetHasParameters(CommandClassModel commandClassModel)
        {
            PropertyInfo[] properties = commandClassModel.CommandClassSupportData.GetType().GetProperties();
            foreach (PropertyInfo propertyInfo in properties)
            {
                List<Attribute> attributes = propertyInfo.GetCustomAttributes().ToList();
                // Any custom attribute on any property counts, not only the parameter attributes.
                if (attributes != null && attributes.Count > 0)
                {
                    commandClassModel.CCSupportReflectionData.HasParameter = true;
                    break;
                }
            }
            // Basic has no attributed properties but always has the mapping combobox.
            if (commandClassModel.CommandClassId == 0x20)
            {
                commandClassModel.CCSupportReflectionData.HasParameter = true;
            }
        }

        /// <summary>
        /// Compared against simple type names, so a class with one of these names in any namespace
        /// is skipped.
        /// </summary>
        private static List<string> NotToBeConsidered =
            new List<string> {
                "CommandClassSupport",
                "FirmwareUpdateMdSupportPCC",
                "FirmwareUpdateMdSupportPCCBase",
                "GenericCcSupport"
            };

        /// <summary>
        /// Find all classes that inherits CommandClassSupport class from Command_Class_Support project
        /// </summary>
        /// <returns>list of CommandClassSupport</returns>
        public static List<CommandClassSupport> GetCommandClassSupports()
        {
            // Scans every loaded assembly, so support classes in assemblies not yet loaded are not
            // found. The result also includes the base class itself, which NotToBeConsidered
            // removes.
            List<Type> listOfBs = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(domainAssembly => domainAssembly.GetTypes())
                .Where(type => typeof(CommandClassSupport).IsAssignableFrom(type))
                .ToList();


            // Each iteration rescans every type in every loaded assembly to find a class by name.
            // The work therefore grows with the number of loaded types times the number of
            // matches.
            List<CommandClassSupport> listOfCommandClassSupports = new List<CommandClassSupport>();
            for (int i = 0; i < listOfBs.Count; i++)
            {
                // Picks the first class with the same simple name in any assembly; a name clash
                // across namespaces could pick another type than listOfBs[i].
                Type foundT = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(asm => asm.GetTypes(), (asm, type) => new { asm = asm, type = type })
                    .Where(a => a.type.IsClass == true && a.type.Name == listOfBs[i].Name)
                    .Select(a => a.type)
                    .FirstOrDefault();


                // A type that is not a class, such as an interface, has no match here and foundT
                // is null.
                if (NotToBeConsidered.Contains(foundT.Name))
                {
                    //do nothing, since the class is not to be considered
                }
                else
                {
                    // Needs a public parameterless constructor, or creation throws.
                    CommandClassSupport commandClassSupport = Activator.CreateInstance(listOfBs[i]) as CommandClassSupport;
                    listOfCommandClassSupports.Add(commandClassSupport);
                }
            }
            return listOfCommandClassSupports;
        }

        /// <summary>
        /// Find all classes that inherits CommandClassSupport class from Command_Class_Support project
        /// </summary>
        /// <returns>list of CCSupportReflectionData</returns>
        public static List<CCSupportReflectionData> GetCCSupportReflectionDatas()
        {
            // Builds one reflection data entry per support class. The name comes from the class;
            // the id, display name and version range come from its class-level attributes.
            List<CCSupportReflectionData> listOfCCSupportReflectionDatas = new List<CCSupportReflectionData>();
            CCSupportReflectionData ccSupportReflectionData = new CCSupportReflectionData();

            List<Type> listOfCCSupportClasses = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(domainAssembly => domainAssembly.GetTypes())
                .Where(type => typeof(CommandClassSupport).IsAssignableFrom(type))
                .ToList();

            for (int i = 0; i < listOfCCSupportClasses.Count; i++)
            {
                Type foundT = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(asm => asm.GetTypes(), (asm, type) => new { asm = asm, type = type })
                    .Where(a => a.type.IsClass == true && a.type.Name == listOfCCSupportClasses[i].Name)
                    .Select(a => a.type)
                    .FirstOrDefault();
                if (NotToBeConsidered.Contains(foundT.Name))
                {
                    //do nothing, since the class is not to be considered
                }
                else
                {
                    CCSupportReflectionData cCSupportReflectionData = new CCSupportReflectionData();
                    // GetCommandClassModels appends "Data" to this name when pairing the entry
                    // with a support data type.
                    cCSupportReflectionData.CommandClassSupportName = foundT.Name;

                    // Attributes are matched by type name here, as in SetPropertyUi.
                    List<Attribute> attibutes = foundT.GetCustomAttributes().ToList();
                    foreach (var attribute in attibutes)
                    {
                        // A missing attribute leaves the matching field at its default value.
                        switch (attribute.GetType().Name)
                        {
                            case "CommandClassNameAttribute":
                                CommandClassNameAttribute commandClassNameAttribute =
                                    (CommandClassNameAttribute)attribute;
                                cCSupportReflectionData.DisplayName = commandClassNameAttribute.CommandClassName;
                                break;

                            case "CommandClassIdAttribute":
                                CommandClassIdAttribute commandClassIdAttribute = (CommandClassIdAttribute)attribute;
                                cCSupportReflectionData.CommandClassId = commandClassIdAttribute.CommandClassId;
                                break;

                            case "MinVersionAttribute":
                                MinVersionAttribute minVersionAttribute = (MinVersionAttribute)attribute;
                                cCSupportReflectionData.MinVersion = minVersionAttribute.MinVersion;
                                break;

                            case "MaxVersionAttribute":
                                MaxVersionAttribute maxVersionAttribute = (MaxVersionAttribute)attribute;
                                cCSupportReflectionData.MaxVersion = maxVersionAttribute.MaxVersion;
                                break;
                        }
                    }
                    // An entry is added even when the class has none of the four attributes,
                    // leaving default id and versions.
                    listOfCCSupportReflectionDatas.Add(cCSupportReflectionData);
                }
            }

            return listOfCCSupportReflectionDatas;
        }

        /// <summary>
        /// Creates one new instance of each support data class found, through its parameterless
        /// constructor, skipping names in NotToBeConsidered.
        /// </summary>
        public static List<CommandClassSupportData> GetCommandClassSupportDataClasses()
        {
            List<Type> listOfCCSupportClassTypes = AppDomain.CurrentDomain.GetAssemblies()
            .SelectMany(domainAssembly => domainAssembly.GetTypes())
                .Where(type => typeof(CommandClassSupportData).IsAssignableFrom(type))
            .ToList();


            List<CommandClassSupportData> listOfCommandClassSupportDatas = new List<CommandClassSupportData>();
            for (int i = 0; i < listOfCCSupportClassTypes.Count; i++)
            {
                Type foundT = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(asm => asm.GetTypes(), (asm, type) => new { asm = asm, type = type })
                    .Where(a => a.type.IsClass == true && a.type.Name == listOfCCSupportClassTypes[i].Name)
                    .Select(a => a.type)
                    .FirstOrDefault();


                if (NotToBeConsidered.Contains(foundT.Name))
                {
                    //do nothing, since the class is not to be considered
                }
                else
                {
                    CommandClassSupportData commandClassSupport = Activator.CreateInstance(listOfCCSupportClassTypes[i]) as CommandClassSupportData;
                    listOfCommandClassSupportDatas.Add(commandClassSupport);
                }
            }
            return listOfCommandClassSupportDatas;
        }

        /// <summary>
        /// Only classes whose Selected is true count. A class cleared on the endpoint drops out of
        /// the Basic combobox at the next rebuild.
        /// </summary>
        public static List<CommandClassModel> GetBasicMappingCapableCCs(EndPointViewModel endPointViewModel)
        {
            // Only selected classes whose data type implements an interface named IBasicMapping
            // can be mapped to Basic.
            return endPointViewModel.SupportedCommandClasses.Where(x => x.Selected && x.CommandClassSupportData.GetType().GetInterface("IBasicMapping") != null).ToList();
        }

        /// <summary>
        /// Builds a view model for param and, for input parameters, one for each child,
        /// recursively. Each view model joins its parent's Parameters list after its own children
        /// are created, so children are registered before their parent. cmdClassesVM, the edit type
        /// and uiId are passed unchanged to every level.
        /// </summary>
        public static ParameterViewModel Create(CommandClassModel cmdClassesVM, EntityBase viewModel, Param param, ISubscribeCollectionFactory collectionFactory, ZWaveDefinition zwaveDefinition, EditType controledParameterType, string uiId)
        {
            ParameterViewModel parameterViewModel = new ParameterViewModel(cmdClassesVM, param, viewModel, collectionFactory, zwaveDefinition, controledParameterType);
            // Only input parameters get child view models; others are created without children.
            if (param.Mode == ParamModes.In)
            {
                FillParameters(cmdClassesVM, parameterViewModel, param, controledParameterType, uiId);
            }
            // If viewModel is neither a CommandClassModel nor a ParameterViewModel, the new view
            // model is returned but added to no list.
            var parent = viewModel as CommandClassModel;
            if (parent != null)
            {
                // Each parameter adds itself to its parent, so Parameters on the model gets the
                // top-level one and each child goes to its parent view model.
                parent.Parameters.Add(parameterViewModel);
            }
            var pvm = viewModel as ParameterViewModel;
            if (pvm != null)
            {
                pvm.Parameters.Add(parameterViewModel);
            }
            // Set after the children are built; FillParameters has already passed the same uiId to
            // them.
            parameterViewModel.UiId = uiId;
            return parameterViewModel;
        }

        /// <summary>
        /// The recursion follows the nesting of Param1 lists, one Create call per child, reusing
        /// the parent's collection factory and definitions.
        /// </summary>
        private static void FillParameters(CommandClassModel cmdClassesVM, ParameterViewModel parameterViewModel, Param param, EditType controledParameterType, string uiId)
        {
            if (param.Param1 != null)
            {
                foreach (var item in param.Param1)
                {
                    // Children inherit the parent's uiId and edit type.
                    Create(cmdClassesVM, parameterViewModel, item, parameterViewModel.CollectionFactory, parameterViewModel.ZWaveDefinition, controledParameterType, uiId);
                }
            }
        }

        /// <summary>
        /// Only swaps the object on the model; nothing is sent to the backend, which is what the
        /// UpdateBackendCommandClassSupportData overloads do.
        /// </summary>
        public static void UpdateCommandClassSupportData(CommandClassModel commandClassModel, CommandClassSupportData commandClassSupportData)
        {
            // The new data is accepted only when its Type string equals the current one; otherwise
            // the call does nothing.
            if (commandClassModel.CommandClassSupportData.Type == commandClassSupportData.Type)
            {
                commandClassModel.CommandClassSupportData = commandClassSupportData;
            }
        }

        /// <summary>
        /// Sends the given data, not the model's own, for the model's command class and endpoint.
        /// Nothing is sent when the model has no endpoint or device, or when the data is null.
        /// </summary>
        public static void UpdateBackendCommandClassSupportData(CommandClassModel commandClassModel, CommandClassSupportData commandClassSupportData)
        {
            var endpointViewModel = commandClassModel?.Parent;
            if (endpointViewModel != null)
            {
                var deviceDataModel = endpointViewModel.Parent;
                if (deviceDataModel != null && commandClassSupportData != null)
                {
                    // The endpoint id comes from the endpoint's config and the command class id
                    // from the model.
                    EmulatorFrontendManager.Instance.Actions.DeviceViewActions.EmulatedDeviceUpdate(deviceDataModel, commandClassModel.CommandClassId, commandClassSupportData, endpointViewModel.EndPointConfig.EndPointId);
                }
            }
        }

        /// <summary>
        /// Works like the overload above but sends the model's own support data, and sends nothing
        /// when that data is null.
        /// </summary>
        public static void UpdateBackendCommandClassSupportData(CommandClassModel commandClassModel)
        {
            var endpointViewModel = commandClassModel?.Parent;
            if (endpointViewModel != null)
            {
                var deviceDataModel = endpointViewModel.Parent;
                if (deviceDataModel != null)
                {
                    var commandClassSupportData = commandClassModel?.CommandClassSupportData;
                    if (commandClassSupportData != null)
                    {
                        EmulatorFrontendManager.Instance.Actions.DeviceViewActions.EmulatedDeviceUpdate(deviceDataModel, commandClassModel.CommandClassId, commandClassSupportData, endpointViewModel.EndPointConfig.EndPointId);
                    }
                }
            }
        }

        /// <summary>
        /// Asks the device actions to refresh the network ids of the device that owns the model's
        /// endpoint. Nothing happens without an endpoint or a device.
        /// </summary>
        public static void UpdateNetworkIds(CommandClassModel commandClassModel)
        {
            var endpointViewModel = commandClassModel?.Parent;
            if (endpointViewModel != null)
            {
                var deviceDataModel = endpointViewModel.Parent;
                if (deviceDataModel != null)
                {
                    EmulatorFrontendManager.Instance.Actions.DeviceViewActions.UpdateNetworkIds(deviceDataModel);
                }
            }
        }

        /// <summary>
        /// Returns the endpoint's selected classes at their chosen versions, ordered by model name,
        /// followed by every definition class with an id from 0x20 to 0xEE at its highest version,
        /// ordered by Text. A selected class with an id in that range therefore appears in both
        /// parts.
        /// </summary>
        public static List<CommandClass> GetCommandClassesAndCommandsList(EndPointViewModel endPoint)
        {
            List<CommandClass> listOfZWCommandClasses = new List<CommandClass>();

            // Add selected supported command classes
            var supportedCommandClasses = endPoint?.SupportedCommandClasses;
            if (supportedCommandClasses != null)
            {
                // An endpoint without a parent device contributes none of its selected classes,
                // but the definition classes are still added.
                if (endPoint.Parent != null)
                {
                    foreach (var item in supportedCommandClasses.OrderBy(x => x.Name))
                    {
                        if (item.Selected)
                        {
                            // A selected class whose id and version are not in the definitions is
                            // left out.
                            var commandClass = EmulatorFrontendManager.Instance.ZWaveDefinitions.FindCommandClass(item.CommandClassId, item.Version);
                            if (commandClass != null)
                            {
                                listOfZWCommandClasses.Add(commandClass);
                            }
                        }
                    }
                }
            }

            // Add non supported command classes to be able to set Commands on a future CCs
            listOfZWCommandClasses.AddRange(
                                EmulatorFrontendManager.Instance.ZWaveDefinitions.CommandClasses.ToList()
                                    .FindAll(x => x.KeyId >= 0x20 && x.KeyId < 0xef)          // Only between 0x20 and 0xee commands are supported for emulated devices
                                    .OrderBy(x => x.Version)
                                    .GroupBy(x => x.KeyId)
                                    .Select(v => v.Last()).OrderBy(x => x.Text).ToList());

            // In the definition part, take an id defined in versions 1, 2 and 3: OrderBy sorts
            // them by version, GroupBy keeps that order within the group, and Last picks version
            // 3.
            return listOfZWCommandClasses;
        }

        /// <summary>
        /// Picks the nested editor by command class id; ids with no case give null.
        /// </summary>
        private static NestedControlBase GetNestedControl(CommandClassModel commandClassModel, ControlUtils.NestedControlUtils.ControlMode configMode, Dictionary<string, int> nestedControlSelection = null)
        {
            NestedControlBase nestedControl = null;
            switch (commandClassModel.CommandClassId)
            {
                case (byte)CommandClassId.MultilevelSensor:
                    // Apart from the association cases, only Multilevel Sensor fills in a missing
                    // list before building its editor. Its editor is given the sensor list rather
                    // than the whole support data.
                    var multilevelSensorSupportData = commandClassModel.CommandClassSupportData as MultilevelSensorSupportData;
                    if (multilevelSensorSupportData.Sensors == null)
                    {
                        multilevelSensorSupportData.Sensors = new List<MultilevelSensorType>();
                    }
                    nestedControl = new MultilevelSensorConfig(multilevelSensorSupportData.Sensors, commandClassModel, configMode);
                    break;
                case (byte)CommandClassId.ColorSwitch:
                    nestedControl = new ColorSwitchConfig(commandClassModel.CommandClassSupportData as ColorSwitchSupportData, commandClassModel, configMode);
                    break;
                case (byte)CommandClassId.ThermostatOperatingState:
                    nestedControl = new ThermostatOperatingStateConfig(commandClassModel.CommandClassSupportData as ThermostatOperatingStateSupportData, commandClassModel, configMode);
                    break;
                case (byte)CommandClassId.BarrierOperator:
                    nestedControl = new BarrierOperatorConfig(commandClassModel.CommandClassSupportData as BarrierOperatorSupportData, commandClassModel, configMode);
                    break;
                case (byte)CommandClassId.SoundSwitch:
                    nestedControl = new SoundSwitchConfig(commandClassModel.CommandClassSupportData as SoundSwitchSupportData, commandClassModel, configMode);
                    break;
                // All three association ids go through CreateAssociationPropertiesUi, which builds
                // the same AssociationConfig editor for each.
                case (byte)CommandClassId.Association:
                    nestedControl = CreateAssociationPropertiesUi(commandClassModel, configMode, nestedControl);
                    break;
                case (byte)CommandClassId.AssociationGrpInfo:
                    nestedControl = CreateAssociationPropertiesUi(commandClassModel, configMode, nestedControl);
                    break;
                case (byte)CommandClassId.MultiChannelAssociation:
                    nestedControl = CreateAssociationPropertiesUi(commandClassModel, configMode, nestedControl);
                    break;
                case (byte)CommandClassId.CentralScene:
                    nestedControl = new CentralSceneConfig(commandClassModel.CommandClassSupportData as CentralSceneSupportData, commandClassModel, configMode);
                    break;
                case (byte)CommandClassId.Version:
                    nestedControl = new VersionConfig(commandClassModel.CommandClassSupportData as VersionSupportData, commandClassModel, configMode);
                    break;
                case (byte)CommandClassId.Configuration:
                    nestedControl = new ConfigurationConfig(commandClassModel.CommandClassSupportData as ConfigurationSupportData, commandClassModel, configMode);
                    break;
                case (byte)CommandClassId.Indicator:
                    nestedControl = new IndicatorSupportDataConfig(commandClassModel.CommandClassSupportData as IndicatorSupportData, commandClassModel, configMode);
                    break;
                case (byte)CommandClassId.Notification:
                    nestedControl = new NotificationConfig(commandClassModel.CommandClassSupportData as NotificationSupportData, commandClassModel, configMode);
                    break;
                case (byte)CommandClassId.FirmwareUpdateMd:
                    nestedControl = new FirmwareUpdateMdConfig(commandClassModel.CommandClassSupportData as FirmwareUpdateMdSupportData, commandClassModel, configMode);
                    break;
                case (byte)CommandClassId.UserCode:
                    nestedControl = new UserCodeConfig(commandClassModel.CommandClassSupportData as UserCodeSupportData, commandClassModel, configMode);
                    break;
                case (byte)CommandClassId.Meter:
                    nestedControl = new MeterConfig(commandClassModel.CommandClassSupportData as MeterSupportData, commandClassModel, configMode);
                    break;
                case (byte)CommandClassId.SimpleAvControl:
                    nestedControl = new SimpleAvControlConfig(commandClassModel.CommandClassSupportData as SimpleAvControlSupportData, commandClassModel, configMode);
                    break;
                case (byte)CommandClassId.WindowCovering:
                    nestedControl = new WindowCoveringConfig(commandClassModel.CommandClassSupportData as WindowCoveringSupportData, commandClassModel, configMode);
                    break;
                case (byte)CommandClassId.ThermostatSetpoint:
                    nestedControl = new ThermostatSetpointConfig(commandClassModel.CommandClassSupportData as ThermostatSetpointSupportData, commandClassModel, configMode);
                    break;
            }
            // The saved selection is applied only after the control is built, so the control can
            // restore which nested item was open.
            if (nestedControl != null && nestedControlSelection != null)
            {
                nestedControl.SetNestedControlSelection(nestedControlSelection);
            }
            return nestedControl;
        }

        public enum CommandClassFilter
        {
            UsedByEndpoint,
            UsedByDevice,
            SupportedByEmulator,
            HighestVersionsFromZWaveXml,
        }

    }
}
