/*
 * Shows the shared RpcTaskList's tracked tasks: the constructor wraps the lvTasks list view in a
 * TaskListView, registers it on RpcTaskList.Instance and binds the list to TrackedTasks. The
 * pop-out button calls the same PopLog action as the Log control.
 */
using JsonRPC.Shared.Interfaces;
using EmulatorFrontendWpf.Manager;
using EmulatorFrontendWpf.Models;
using JsonRPC.Shared.Utils;
using System.Windows;
using System.Windows.Controls;

namespace EmulatorFrontendWpf.Controls
{
    /// <summary>
    /// Interaction logic for TaskList.xaml
    /// </summary>
    public partial class TaskList : UserControl
    {
        public TaskList()
        {
            InitializeComponent();
            TaskListView taskListView = new TaskListView(lvTasks);
            // Each new TaskList replaces the registered view, so the latest instance is the one
            // RpcTaskList holds.
            RpcTaskList.Instance.TaskListView = taskListView;
            lvTasks.ItemsSource = RpcTaskList.Instance.TrackedTasks;
        }

        private void ButtonPopOutClick(object sender, RoutedEventArgs e)
        {
            EmulatorFrontendManager.Instance.Actions.MainWindowActions.PopLog();
        }
    }
}
