/*
 * Groups the action sets that share one EmulatorFrontendManager. Each set is created on its first
 * access with this collection's manager, and later accesses return that same instance.
 */
using EmulatorFrontendWpf.Manager;

namespace EmulatorFrontendWpf.Actions
{
    public class ActionCollection : ActionBase
    {
        private MainWindowActions mainWindowActions;
        private DeviceViewActions deviceViewActions;

        public ActionCollection(EmulatorFrontendManager emulatorFrontendManager) : base(emulatorFrontendManager)
        {
        }

        /// <summary>
        /// Once this getter has run, later gets return the cached object. DeviceViewActions follows
        /// the same lazy pattern.
        /// </summary>
        public MainWindowActions MainWindowActions
        {
            get
            {
                if (mainWindowActions == null)
                {
                    mainWindowActions = new MainWindowActions(EmulatorFrontendManager);
                }
                return mainWindowActions;
            }
        }

        public DeviceViewActions DeviceViewActions
        {
            get
            {
                if (deviceViewActions == null)
                {
                    deviceViewActions = new DeviceViewActions(EmulatorFrontendManager);
                }
                return deviceViewActions;
            }
        }
    }
}
