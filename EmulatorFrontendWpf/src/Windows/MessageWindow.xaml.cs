using System.ComponentModel;
using System.Linq;
using System.Windows;
using EmulatorFrontendWpf.Manager;

namespace EmulatorFrontendWpf.Windows
{
    /// <summary>
    /// The program's message box. One instance is reused: a button or the close box hides it and
    /// sets MessageBoxResult; it is only closed when the program ends.
    /// </summary>
    public partial class MessageWindow : Window
    {
        public MessageBoxResult MessageBoxResult { get; private set; } = MessageBoxResult.None;

        public MessageWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the text and the buttons; the window is shown over owner, else over the active
        /// window or the main window.
        /// </summary>
        public MessageWindow Setup(string message, MessageBoxButton buttons, Window owner = null)
        {
            MessageText.Text = message;
            MessageBoxResult = MessageBoxResult.None;
            OkButton.Visibility = buttons == MessageBoxButton.OK || buttons == MessageBoxButton.OKCancel ? Visibility.Visible : Visibility.Collapsed;
            YesButton.Visibility = buttons == MessageBoxButton.YesNo || buttons == MessageBoxButton.YesNoCancel ? Visibility.Visible : Visibility.Collapsed;
            NoButton.Visibility = YesButton.Visibility;
            CancelButton.Visibility = buttons == MessageBoxButton.OKCancel || buttons == MessageBoxButton.YesNoCancel ? Visibility.Visible : Visibility.Collapsed;

            Window ownerWindow = owner
                ?? Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive && w != this)
                ?? EmulatorFrontendManager.Instance.MainWindow;
            if (ownerWindow != null && ownerWindow != this && ownerWindow.IsVisible)
            {
                Owner = ownerWindow;
            }
            return this;
        }

        private void Answer(MessageBoxResult result)
        {
            MessageBoxResult = result;
            Hide();
        }

        private void OkButtonClick(object sender, RoutedEventArgs e) => Answer(MessageBoxResult.OK);

        private void YesButtonClick(object sender, RoutedEventArgs e) => Answer(MessageBoxResult.Yes);

        private void NoButtonClick(object sender, RoutedEventArgs e) => Answer(MessageBoxResult.No);

        private void CancelButtonClick(object sender, RoutedEventArgs e) => Answer(MessageBoxResult.Cancel);

        private void WindowClosing(object sender, CancelEventArgs e)
        {
            if (!EmulatorFrontendManager.Instance.Status.AppClosing)
            {
                e.Cancel = true;
                Answer(YesButton.IsVisible ? MessageBoxResult.No : MessageBoxResult.Cancel);
            }
        }
    }
}
