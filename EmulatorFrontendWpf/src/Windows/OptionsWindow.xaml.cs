/*
 * Loads the back end options from the application settings into the controls, and on OK writes
 * them back and saves the settings. Both number fields are parsed before anything is stored, so
 * invalid input leaves the settings unchanged.
 */
using System;
using System.Windows;
using EmulatorFrontendWpf.Manager;
using EmulatorFrontendWpf.Properties;
using Zats.Services;

namespace EmulatorFrontendWpf.Windows
{
    /// <summary>
    /// Edits the back end options kept in the settings; OK saves them (the caller then sends them
    /// to the back end).
    /// </summary>
    public partial class OptionsWindow : Window
    {
        public OptionsWindow()
        {
            InitializeComponent();
            // The combo box lists every ReportDestinationTypes value, and the stored uint is cast
            // to the enum to select it.
            UnsolicitedReportsComboBox.ItemsSource = Enum.GetValues(typeof(ReportDestinationTypes));
            UnsolicitedReportsComboBox.SelectedItem = (ReportDestinationTypes)Settings.Default.UnsolicitedReports;
            ReportingNodeIdTextBox.Text = Settings.Default.ReportingNodeId.ToString();
            EndPointReportingCheckBox.IsChecked = Settings.Default.EndPointReporting;
            ReportingEndPointTextBox.Text = Settings.Default.ReportingEndPoint.ToString();
            SimplicityCommanderPathTextBox.Text = Settings.Default.SimplicityCommanderPath;
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            // ReportingNodeId must fit a ushort and ReportingEndPoint a byte; for example, "70000"
            // or "-1" is rejected.
            if (!ushort.TryParse(ReportingNodeIdTextBox.Text, out ushort reportingNodeId)
                || !byte.TryParse(ReportingEndPointTextBox.Text, out byte reportingEndPoint))
            {
                EmulatorFrontendManager.Instance.MessageWindow.Setup("The reporting node id must be a number from 0 to 65535, the reporting end point one from 0 to 255.",
                    MessageBoxButton.OK, this).ShowDialog();
                return;
            }
            // The selected enum is cast back to uint for storage.
            Settings.Default.UnsolicitedReports = (uint)(ReportDestinationTypes)UnsolicitedReportsComboBox.SelectedItem;
            Settings.Default.ReportingNodeId = reportingNodeId;
            Settings.Default.EndPointReporting = EndPointReportingCheckBox.IsChecked == true;
            Settings.Default.ReportingEndPoint = reportingEndPoint;
            Settings.Default.SimplicityCommanderPath = SimplicityCommanderPathTextBox.Text;
            Settings.Default.Save();
            DialogResult = true;
        }
    }
}
