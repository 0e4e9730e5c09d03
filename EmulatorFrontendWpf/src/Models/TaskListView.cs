/*
 * Lets shared code refresh a WPF task list through ITaskList. The list view sits in a static
 * field, so every instance and InitListView share the last one given.
 */
using JsonRPC.Shared.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace EmulatorFrontendWpf.Models
{
    public class TaskListView : ITaskList
    {
        private static ListView? listView;

        public TaskListView(ListView lvTasks)
        {
            listView = lvTasks;
        }

        public static void InitListView(ListView lvTasks)
        {
            listView = lvTasks;
        }

        public void Refresh()
        {
            // Invoke runs the refresh on the list's UI thread, so Refresh can be called from any
            // thread.
            listView!.Dispatcher.Invoke(() =>
            {
                var collectionView = listView!.Items;
                collectionView.Refresh();
            });
        }
    }
}
