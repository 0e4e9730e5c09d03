using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using EmulatorFrontendWpf.Manager;
using EmulatorFrontendWpf.Utils;


namespace EmulatorFrontendWpf.Windows
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();

            FrontendVersion.Content = EmulatorFrontendManager.Instance.FrontendVersion;
            BackendVersion.Content = EmulatorFrontendManager.Instance.BackendLauncher.BackendVersion;
            Copyright.Content = "© " + DateTime.Now.Year.ToString() + " Example Corp. All rights reserved.";

            // Close Button
            OkButton.Click +=
                (s, e) => {
                    Close();
                };
        }

        /// <summary>
        /// Centers this window over the main window. For example, with main Left 100 and Width 800
        /// and this Width 400, Left becomes 100 + 400 - 200 = 300; Top works the same way with
        /// heights.
        /// </summary>
        public void SetPosition(EmulatorFrontend_MainWindow mainWindow)
        {
            this.Left = mainWindow.Left + mainWindow.Width / 2 - this.Width / 2;
            this.Top = mainWindow.Top + mainWindow.Height / 2 - this.Height / 2;
        }
    }
}
