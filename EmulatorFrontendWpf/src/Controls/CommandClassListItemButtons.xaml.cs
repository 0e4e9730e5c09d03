/*
 * Button strip for one command class row that keeps its view, edit and delete buttons in step with
 * the owning DeviceView's runtime and config modes. It subscribes to the view's PropertyChanged
 * and turns each mode change into change notices for the visibility and enablement properties its
 * XAML binds to. The edit button and a left-button double click on a cell both open the same edit
 * action with the class id and name. The remove button confirms, removes the class from every
 * endpoint, rebuilds the device's list and saves the open tabs.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EmulatorFrontendWpf.Manager;
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Utils.ControlUtils;
using EmulatorFrontendWpf.ViewModels;
using EmulatorFrontendWpf.Windows;

namespace EmulatorFrontendWpf.Controls;

/// <summary>
/// Interaction logic for CommandClassListItemButtons.xaml
/// </summary>
public partial class CommandClassListItemButtons : INotifyPropertyChanged 
{
    private DeviceView deviceView { get; set; }
    /// <summary>
    /// Setting the view raises both visibility notices and attaches the mode-change handler; each
    /// assignment adds one more subscription.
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
    /// Returns Hidden when not in runtime mode, keeping the layout slot, and Collapsed when the row
    /// was created without view/edit buttons; with both false the mode check wins and the result is
    /// Hidden.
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
    /// Mirrors ViewVisibility using ConfigMode: Hidden outside config mode, otherwise Collapsed
    /// unless edit buttons were requested.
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

    public CommandClassListItemButtons(DeviceView deviceView, byte ccId,string ccName, bool editViewButtonVisibility = true)
    {
        // Stored before InitializeComponent since every getter bound in the XAML reads DeviceView
        // and would fail on null.
        DeviceView = deviceView;
        CcId = ccId;
        CcName = ccName;
        EditViewButtonVisibility = editViewButtonVisibility;
        InitializeComponent();
    }

    /// <summary>
    /// A RuntimeMode change refreshes only ViewVisibility; a ConfigMode change refreshes
    /// EditVisibility and DeleteEnabled together.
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
        // Anything but Yes cancels the removal.
        if (messageWindow.MessageBoxResult == MessageBoxResult.Yes)
        {
            // Every endpoint is cast to EndPointViewModel, so another type throws; the list update
            // and save run once after all endpoints are processed.
            foreach (var endpoint in DeviceView.DeviceDataModel.EndPoints)
            {
                ((EndPointViewModel)endpoint).RemoveCommandClass(CcId);
            }
            DeviceViewUtils.UpdateCommandClassList(DeviceView);
            DeviceDataModelUtils.SaveOpenedDeviceTabs(EmulatorFrontendManager.Instance.DeviceDataModels, false);
        }
    }

    private void CellMouseDown(object sender, MouseButtonEventArgs e)
    {
        // ClickCount 2 with the left button pressed counts as a double click; single clicks and
        // other buttons do nothing.
        if (e.LeftButton == MouseButtonState.Pressed && e.ClickCount == 2)
        {
            Console.WriteLine("DoubleClick on "+CcName);
            EmulatorFrontendManager.Instance.Actions.DeviceViewActions.EditCommandClass(DeviceView, CcId, CcName);
        }
    }
}
