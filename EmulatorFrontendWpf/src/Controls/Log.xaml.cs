/*
 * Hooks the shared ConsoleLogger to this control: the constructor gives it a TextBoxLog that
 * writes to the tbxLogOutput box, and the pop-out button calls PopLog on the main window actions.
 */
using JsonRPC.Shared.Interfaces;
using EmulatorFrontendWpf.Manager;
using EmulatorFrontendWpf.Models;
using System.Windows;
using System.Windows.Controls;

namespace EmulatorFrontendWpf.Controls
{
    /// <summary>
    /// Interaction logic for Log.xaml
    /// </summary>
    public partial class Log : UserControl
    {
        public Log()
        {
            InitializeComponent();
            // Each new Log replaces the logger's writer, so output goes to the most recently built
            // instance.
            JsonRPC.Shared.Utils.ConsoleLogger.Instance.LogWriter = new TextBoxLog(tbxLogOutput);
        }

        private void ButtonPopOutClick(object sender, RoutedEventArgs e)
        {
            EmulatorFrontendManager.Instance.Actions.MainWindowActions.PopLog();
        }
    }
}
