/*
 * Shows a text prompt whose OK button is enabled only while a caller-supplied validator returns an
 * empty string; any other returned text is shown as the error. Callers read InputText after the
 * dialog result is set.
 */
using EmulatorFrontendWpf.Manager;
using System;
using System.Windows;
using System.Windows.Controls;

namespace EmulatorFrontendWpf.Windows
{
    /// <summary>
    /// Interaction logic for TextInputWindow.xaml
    /// </summary>
    public partial class TextInputWindow : Window
    {
        private static EmulatorFrontend_MainWindow MainWindow => EmulatorFrontendManager.Instance.MainWindow;
        public string InputText => InputTextBox.Text;
        private Func<string, string> Validator { get; set; }

        public TextInputWindow(string title, string instruction, string defaultValue, Func<string, string> validation)
        {
            // This is assigned before InitializeComponent and before the default text is set, so a
            // TextChanged handler raised during setup can already call it; a null validator throws
            // there.
            Validator = validation;

            InitializeComponent();

            this.Title = title;

            InstructionLabel.Content = instruction;

            InputTextBox.Text = defaultValue;
        }

        private void InputTextChanged(object sender, TextChangedEventArgs e)
        {
            var result = Validator.Invoke(InputTextBox.Text);

            // Only an exact empty string counts as valid, so a null result is treated as an error.
            bool valid = result == string.Empty;

            OkButton.IsEnabled = valid;

            ValidationLabel.Content = valid ? string.Empty : result;

            ValidationLabel.Visibility = valid ? Visibility.Collapsed : Visibility.Visible;
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            // Center over the main window
            this.Left = MainWindow.Left + (MainWindow.Width / 2) - (ActualWidth / 2);
            // For example, a main window with Top 100 and Height 600 and a dialog 200 high gives a
            // Top of 100 + 300 - 100 = 300.
            this.Top = MainWindow.Top + (MainWindow.Height / 2) - (ActualHeight / 2);
        }
    }
}
