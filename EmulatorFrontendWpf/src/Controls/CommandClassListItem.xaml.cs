/*
 * Shows one command class in a device's list and keeps its view, edit and delete controls in step
 * with the owning DeviceView's modes. The DeviceView it is given raises change events, and this
 * control relays each mode change as a change notice for the properties that depend on it, so XAML
 * bindings read them again. The edit button passes the id and name to the shared edit action.
 * Removal asks for confirmation, strips the class from every endpoint, rebuilds the list and saves
 * the open device tabs.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System;
using System.Windows;
using System.Windows.Controls;
using EmulatorFrontendWpf.Manager;
using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Utils.ControlUtils;
using EmulatorFrontendWpf.ViewModels;
using EmulatorFrontendWpf.Windows;

namespace EmulatorFrontendWpf.Controls;

/// <summary>
/// Interaction logic for CommandClassListItem.xaml
/// </summary>
public partial class CommandClassListItem : INotifyPropertyChanged
{
    private DeviceView deviceView { get; set; }
    /// <summary>
    /// Each assignment raises notices for both visibilities and adds another handler to the new
    /// view's PropertyChanged.
    /// </summary>
    private DeviceView DeviceView {
        get => deviceView;
        set {
            deviceView = value;
            OnPropertyChanged(nameof(ViewVisibility));
            OnPropertyChanged(nameof(EditVisibility));
            deviceView.PropertyChanged += OnDeviceViewChanged;
        }
    }
    private byte CcId { get; set; }
    private string CcName { get; set; }
    private bool EditViewButtonVisibility { get; set; }
    public bool DeleteEnabled => DeviceView.ConfigMode;

    /// <summary>
    /// Hidden outside runtime mode, so the button keeps its space, and Collapsed when the item was
    /// built without view/edit buttons. The mode check comes first, so with
    /// editViewButtonVisibility false and RuntimeMode false the result is Hidden, not Collapsed.
    /// </summary>
    public Visibility ViewVisibility
    {
        get
        {
            if (!DeviceView.RuntimeMode)
                return Visibility.Hidden;

            if (!EditViewButtonVisibility)
                return Visibility.Collapsed;

            return Visibility.Visible;
        }
    }

    /// <summary>
    /// Same rules as ViewVisibility but keyed on ConfigMode: Hidden outside config mode, Collapsed
    /// when the item has no edit button.
    /// </summary>
    public Visibility EditVisibility
    {
        get
        { 
            if (!DeviceView.ConfigMode) 
                return Visibility.Hidden;

            if (!EditViewButtonVisibility)
                return Visibility.Collapsed;

            return Visibility.Visible;
        }
    }

    public CommandClassListItem(DeviceView deviceView, byte ccId,string ccName, bool editViewButtonVisibility = true)
    {
        // Assigned before InitializeComponent because the visibility and DeleteEnabled getters
        // dereference DeviceView and may be read while the XAML loads.
        DeviceView = deviceView;
        CcId = ccId;
        CcName = ccName;
        EditViewButtonVisibility = editViewButtonVisibility;
        InitializeComponent();
    }

    /// <summary>
    /// RuntimeMode only affects the view button, while ConfigMode affects both the edit button and
    /// delete enablement; any other property name is ignored.
    /// </summary>
    private void OnDeviceViewChanged(object sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case nameof(DeviceView.RuntimeMode):
                OnPropertyChanged(nameof(ViewVisibility));
                break;
            
            case nameof(DeviceView.ConfigMode):
                OnPropertyChanged(nameof(EditVisibility));
                OnPropertyChanged(nameof(DeleteEnabled));
                break; 
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;
    private void OnPropertyChanged([CallerMemberName] string propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    private void EditButtonClick(Object sender, RoutedEventArgs e)
    {
        EmulatorFrontendManager.Instance.Actions.DeviceViewActions.EditCommandClass(DeviceView, CcId, CcName);
    }

    private void RemoveButtonClick(object sender, RoutedEventArgs e)
    {
        MessageWindow messageWindow = EmulatorFrontendManager.Instance.MessageWindow.Setup(
            string.Format(GlobalMessages.Views.CommandClassesView.RemoveCommandClassConfirmation, CcName),
            MessageBoxButton.YesNo);
        messageWindow.ShowDialog();
        // Only an explicit Yes goes ahead; any other result leaves the device untouched.
        if (messageWindow.MessageBoxResult == MessageBoxResult.Yes)
        {
            // Each endpoint must be an EndPointViewModel or the cast throws; the list is rebuilt
            // and the tabs saved only after every endpoint has dropped the class.
            foreach (var endpoint in DeviceView.DeviceDataModel.EndPoints)
            {
                ((EndPointViewModel)endpoint).RemoveCommandClass(CcId);
            }
            DeviceViewUtils.UpdateCommandClassList(DeviceView);
            DeviceDataModelUtils.SaveOpenedDeviceTabs(EmulatorFrontendManager.Instance.DeviceDataModels, false);
        }
    }

    /// <summary>
    /// Every child of the EndPoints panel is cast to CustomControl, so a child of any other type
    /// throws InvalidCastException.
    /// </summary>
    public void EnableDisableSelection(bool isEnabled)
    {
        foreach (var child in EndPoints.Children) ((CustomControl)child).IsEnabled = isEnabled;
    }
}
