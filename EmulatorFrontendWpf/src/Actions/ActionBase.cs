/*
 * Base for action groups that holds the EmulatorFrontendManager passed at construction and exposes
 * it read-only to subclasses.
 */
using EmulatorFrontendWpf.Manager;

namespace EmulatorFrontendWpf.Actions
{
    public class ActionBase
    {
        private EmulatorFrontendManager emulatorFrontendManager;

        public EmulatorFrontendManager EmulatorFrontendManager => emulatorFrontendManager;

        public ActionBase(EmulatorFrontendManager emulatorFrontendManager)
        {
            this.emulatorFrontendManager = emulatorFrontendManager;
        }
    }
}
