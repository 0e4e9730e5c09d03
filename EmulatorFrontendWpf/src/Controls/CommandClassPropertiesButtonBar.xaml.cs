/*
 * Button bar for one command class's properties that switches between a show state and an edit
 * state. EditMode and MappedToRoot drive the two visibility properties, and each setter raises
 * change notices for them so bindings refresh. The click handlers expect Tag to hold the
 * CommandClassProperties the bar belongs to and forward it, with this bar and the current edit
 * mode, to the shared edit command class window. Without such a Tag the edit and cancel buttons
 * only flip EditMode.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using EmulatorFrontendWpf.Manager;
using EmulatorFrontendWpf.Models;
// ReSharper disable InconsistentNaming
// ReSharper disable InheritdocConsiderUsage

namespace EmulatorFrontendWpf.Controls;

public partial class CommandClassPropertiesButtonBar : CustomControl, INotifyPropertyChanged
{
    private readonly byte CommandClassId;
    private DeviceDataModel device;
    private bool editMode;
    private bool mappedToRoot;

    public event PropertyChangedEventHandler PropertyChanged;
    public DeviceDataModel Device 
    { 
        get => device;
        set
        {
            device = value;
            // DeviceEditMode is computed from Device, so replacing the device must announce it.
            OnPropertyChanged(nameof(DeviceEditMode));
        }
    }

    public bool EditMode
    {
        get => editMode;
        set
        {
            editMode = value;
            OnPropertyChanged(nameof(ShowVisibility));
            OnPropertyChanged(nameof(EditVisibility));
        }
    }

    public bool MappedToRoot {
        get => mappedToRoot;
        set
        {
            mappedToRoot = value;
            OnPropertyChanged(nameof(ShowVisibility));
            OnPropertyChanged(nameof(EditVisibility));
        }
    }

    /// <summary>
    /// With no Device assigned the bar behaves as if configuration mode were on.
    /// </summary>
    public bool DeviceEditMode => Device?.ConfigurationMode ?? true;

    /// <summary>
    /// MappedToRoot hides both button sets; otherwise exactly one shows, so EditMode false gives
    /// ShowVisibility Visible and EditVisibility Hidden, and true gives the reverse.
    /// </summary>
    public Visibility ShowVisibility => MappedToRoot || EditMode ? Visibility.Hidden : Visibility.Visible;

    public Visibility EditVisibility => MappedToRoot || !EditMode ? Visibility.Hidden : Visibility.Visible;

    public CommandClassPropertiesButtonBar(byte commandClassId, bool showBorder = true)
    {
        InitializeComponent();
        CommandClassId = commandClassId;
        this.Height = 40;
        // Only the left edge gets a border, one unit wide.
        if (showBorder)
        {
            Border.BorderThickness = new Thickness(1, 0, 0, 0);
        }
        else
        {
            Border.BorderThickness = new Thickness(0, 0, 0, 0);
        }
    }

    public void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    private void ButtonEdit_Click(object sender, RoutedEventArgs e)
    {
        // Set before the window calls so UpdateCommandClassPropertiesUi receives true and the edit
        // buttons appear.
        EditMode = true;

        if (Tag is CommandClassProperties ccProperties)
        {
            EmulatorFrontendManager.Instance.EditCommandClassWindow.RefreshToEditCommandClassModel(ccProperties);
            EmulatorFrontendManager.Instance.EditCommandClassWindow.UpdateCommandClassPropertiesUi(ccProperties, this, EditMode);
        }
    }

    /// <summary>
    /// Keeps the current EditMode and only asks the window to redraw the edit UI.
    /// </summary>
    private void ButtonRefresh_Click(object sender, RoutedEventArgs e)
    {
        if (Tag is CommandClassProperties ccProperties)
        {
            EmulatorFrontendManager.Instance.EditCommandClassWindow.RefreshEditUI(ccProperties, this, EditMode);
        }
    }

    private void ButtonCancel_Click(object sender, RoutedEventArgs e)
    {
        // Cleared first so the model is reloaded and the UI rebuilt in show state.
        EditMode = false;
        if (Tag is CommandClassProperties ccProperties)
        {
            EmulatorFrontendManager.Instance.EditCommandClassWindow.RefreshToEditCommandClassModel(ccProperties);
            EmulatorFrontendManager.Instance.EditCommandClassWindow.UpdateCommandClassPropertiesUi(ccProperties, this, EditMode);
        }
    }

    /// <summary>
    /// Applies the support data without touching EditMode, so the bar keeps its current state.
    /// </summary>
    private void ButtonApply_Click(object sender, RoutedEventArgs e)
    {
        if (Tag is CommandClassProperties ccProperties)
        {
            EmulatorFrontendManager.Instance.EditCommandClassWindow.UpdateCommandClassSupportData(ccProperties);
        }
    }
}
