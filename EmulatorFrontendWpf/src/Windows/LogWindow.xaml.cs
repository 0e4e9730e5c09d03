using System.ComponentModel;
using System.Windows;
using EmulatorFrontendWpf.Manager;
using EmulatorFrontendWpf.Models;
using JsonRPC.Shared.Interfaces;

namespace EmulatorFrontendWpf.Windows
{
    /// <summary>
    /// The log popped out of the main window. Closing it docks the log again.
    /// </summary>
    public partial class LogWindow : Window
    {
        public ILogWriter LogWriter { get; }

        public LogWindow()
        {
            InitializeComponent();
            LogWriter = new TextBoxLog(tbxLogOutput);
        }

        private void WindowClosing(object sender, CancelEventArgs e)
        {
            if (!EmulatorFrontendManager.Instance.Status.AppClosing)
            {
                EmulatorFrontendManager.Instance.Actions.MainWindowActions.PopLog();
                e.Cancel = true;
                Hide();
            }
        }
    }
}
