/*
 * Lists device templates grouped by DeviceTemplateType and sorted by type, then name, and passes
 * user actions to the main window actions of EmulatorFrontendManager. UpdateUI sets the collection
 * and then calls SetGroups to configure its default view. A double click opens a template, Add and
 * Load need no selection, and Delete and Save act on the selected template, logging an error
 * through ConsoleLogger when none is selected or it is not a DeviceDataModel.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using EmulatorFrontendWpf.Enums;
using EmulatorFrontendWpf.Manager;
using EmulatorFrontendWpf.Models;
using JsonRPC.Shared.Utils;

namespace EmulatorFrontendWpf.Controls;

    /// <summary>
    /// Interaction logic for Templates.xaml
    /// </summary>
public partial class Templates : UserControl
{
    public Templates()
    {
        InitializeComponent();
    }

    public void UpdateUI(ObservableCollection<DeviceDataModel> deviceViewModels)
    {
        // The collection itself is the source, so templates added, deleted or loaded later show
        // at once.
        TemplateList.ItemsSource = deviceViewModels;
        // Grouping and sorting are set on the source's default view.
        SetGroups();
    }

    /// <summary>
    /// Clearing before adding lets SetGroups be called again without stacking duplicate group or
    /// sort descriptions; it does nothing while no source is set.
    /// </summary>
    public void SetGroups()
    {
        if (TemplateList.ItemsSource != null)
        {
            // The default view is shared by every control bound to the same collection without its
            // own view, so they get this grouping and sorting too.
            CollectionView view = (CollectionView)CollectionViewSource.GetDefaultView(TemplateList.ItemsSource);
            // Clear current group descriptions
            view.GroupDescriptions.Clear();
            // Add a new group description
            var groupDescription = new PropertyGroupDescription("DeviceTemplateType");
            view.GroupDescriptions.Add(groupDescription);
            // The sort by template type, then name, keeps each group together and ordered
            // alphabetically inside it, also for templates added later.
            view.SortDescriptions.Clear();
            view.SortDescriptions.Add(new SortDescription("DeviceTemplateType", ListSortDirection.Ascending));
            view.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
        }
    }

    private void ListViewItemMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        // The handler is attached to list items, whose Content is the bound data item.
        if (sender is ListViewItem lbi)
        {
            var reference = lbi.Content as DeviceDataModel;

            if (reference != null)
            {
                EmulatorFrontendManager.Instance.Actions.MainWindowActions.OpenDeviceTemplate(reference);
            }
        }
    }

    private void Add_Click(object sender, RoutedEventArgs e)
    {
        EmulatorFrontendManager.Instance.Actions.MainWindowActions.DeviceTemplateAddClick();
    }

    private void Delete_Click(object sender, RoutedEventArgs e)
    {
        // SelectedItem is the first item of the selection, so with several selected only that one
        // is passed on.
        if (TemplateList.SelectedItems.Count > 0)
        {
            var item = TemplateList.SelectedItem as DeviceDataModel;
            if (item != null)
            {
                EmulatorFrontendManager.Instance.Actions.MainWindowActions.DeviceTemplateDeleteClick(item);
            }
            else
            {
                ConsoleLogger.Instance.Error("Selected Item is not a device!");
            }
        }
        else
        {
            ConsoleLogger.Instance.Error("No Item selected!");
        }
    }

    private void Save_Click(object sender, RoutedEventArgs e)
    {
        if (TemplateList.SelectedItems.Count > 0)
        {
            // As in Delete_Click, only the first selected template is saved.
            var item = TemplateList.SelectedItem as DeviceDataModel;
            if (item != null)
            {
                EmulatorFrontendManager.Instance.Actions.MainWindowActions.DeviceTemplateSaveClick(item);
            }
            else
            {
                ConsoleLogger.Instance.Error("Selected Item is not a device!");
            }
        }
        else
        {
            ConsoleLogger.Instance.Error("No Item selected!");
        }
    }

    /// <summary>
    /// Loading needs no selection; the action is called directly.
    /// </summary>
    private void Load_Click(object sender, RoutedEventArgs e)
    {
        EmulatorFrontendManager.Instance.Actions.MainWindowActions.DeviceTemplateLoadClick();
    }
}
