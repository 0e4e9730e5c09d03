using EmulatorFrontendWpf.Properties;

namespace EmulatorFrontendWpf.Utils
{
    public static class AppSettingsUtils
    {
        /// <summary>
        /// After an update of the program the user settings of the previous version are taken
        /// over once (UpgradeRequired is true only in a fresh settings file).
        /// </summary>
        public static void UpgradeApplicationSettings()
        {
            if (Settings.Default.UpgradeRequired)
            {
                Settings.Default.Upgrade();
                Settings.Default.UpgradeRequired = false;
                Settings.Default.Save();
            }
        }
    }
}
