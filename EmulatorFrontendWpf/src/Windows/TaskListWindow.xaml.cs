/*
 * Displays the shared RPC task list, and a close request only hides the window while the
 * application keeps running.
 */
using EmulatorFrontendWpf.Manager;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using JsonRPC.Shared.Utils;
using JsonRPC.Shared.Models;
using EmulatorFrontendWpf.Models;

namespace EmulatorFrontendWpf.Windows
{
    /// <summary>
    /// Interaction logic for TaskListWindow.xaml
    /// </summary>
    public partial class TaskListWindow : Window
    {
        public TaskListWindow()
        {
            this.InitializeComponent();

            // The RpcTaskList singleton gets a view wrapper around the same list control that
            // displays its TrackedTasks.
            TaskListView listView = new TaskListView(lvTasks);
            RpcTaskList.Instance.TaskListView = listView;

            this.lvTasks.ItemsSource = RpcTaskList.Instance.TrackedTasks;


        }

        private void WindowClosing(object sender, CancelEventArgs e)
        {
            /// Prevent actual close/dispose if app is running

            if (!EmulatorFrontendManager.Instance.Status.AppClosing)
            {
                EmulatorFrontendManager.Instance.Actions.MainWindowActions.PopLog();

                // Cancelling keeps this instance alive so it can be shown again; once AppClosing
                // is set, the close goes through.
                e.Cancel = true;
                this.Hide();
            }

        }

        
    }
}
