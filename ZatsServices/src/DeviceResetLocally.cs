/*
 * Handles the Device Reset Locally command class (0x5A, version 1 only) by holding a settings
 * object whose two flags arrive through UpdateSupportData. When incoming data carries the trigger
 * flag, the class builds a Device Reset Locally Notification and sends it as an unsolicited
 * report, logging before and after the send. It then asks the host to reset the device if the
 * reset flag is set. Without the trigger, it clears the trigger flag on its stored settings and
 * tells the host that the data changed.
 */
using Zats.Services.CommandClassesImpl;
using System;

namespace Zats.Services {
    [CommandClassName("Device Reset Locally Command Class")]
    [CommandClassId(0x5A)]
    [MinVersion(1)]
    [MaxVersion(1)]
    public class DeviceResetLocallySupport : CommandClassSupport {

        /// <summary>
        /// Typed store behind CommandClassSupportData; the base-typed property below reads and
        /// writes it.
        /// </summary>
        private DeviceResetLocallySupportData DeviceResetLocallySupportData { get; set; }
        public override CommandClassSupportData CommandClassSupportData {
            get {
                return DeviceResetLocallySupportData;
            }
            set {
                // The cast throws InvalidCastException if a settings object of another type is
                // assigned; a null assignment passes through and empties the store.
                DeviceResetLocallySupportData = (DeviceResetLocallySupportData)value;
            }
        }

        /// <summary>
        /// Starts with fresh settings, where both flags are false.
        /// </summary>
        public DeviceResetLocallySupport() : this(new DeviceResetLocallySupportData()) {

        }

        public DeviceResetLocallySupport(DeviceResetLocallySupportData deviceResetLocallySupportData) : base(COMMAND_CLASS_DEVICE_RESET_LOCALLY.COMMAND_CLASS) {
            DeviceResetLocallySupportData = deviceResetLocallySupportData;
        }

        public override void SupervisionCallback(COMMAND_CLASS_SUPERVISION.SUPERVISION_GET supervisionGet, COMMAND_CLASS_SUPERVISION.SUPERVISION_REPORT supervisionReport) {

        }

        public override void UpdateSupportData(CommandClassSupportData data) 
        {
            // The method does nothing if the data is null or of any other type.
            DeviceResetLocallySupportData deviceResetLocallySupportData = data as DeviceResetLocallySupportData;
            if (deviceResetLocallySupportData != null)
            {
                // The reset flag is copied first, so the check after sending uses the incoming
                // value.
                DeviceResetLocallySupportData.ResetDeviceOnNotification = deviceResetLocallySupportData.ResetDeviceOnNotification;
                if (deviceResetLocallySupportData.TriggerDeviceResetLocallyNotification)
                {
                    // dstInfo only feeds the two log lines and does not choose where the report
                    // goes. For Lifeline with nodes 1 and 5 it becomes "Lifeline NodeId(s) 1 5".
                    // Fixed replaces the whole text, and the other cases keep the starting text.
                    string dstInfo = "Lifeline NodeId(s)";

                    switch (ReportDestinationType)
                    {
                        case ReportDestinationTypes.Lifeline:
                            var lifeLineNodes = GetLifelineNodes();
                            foreach (var item in lifeLineNodes)
                            {
                                dstInfo += " " + item.NodeId.ToString();
                            }

                            break;
                        case ReportDestinationTypes.Fixed:
                            dstInfo = "fix NodeId " + ReportDestination.NodeId.ToString();
                            break;
                        case ReportDestinationTypes.Unsolicited:
                        case ReportDestinationTypes.Null:
                            break;
                        default:
                            break;
                    }

                    // construct notification
                    COMMAND_CLASS_DEVICE_RESET_LOCALLY.DEVICE_RESET_LOCALLY_NOTIFICATION devResetLocallyNotification = new COMMAND_CLASS_DEVICE_RESET_LOCALLY.DEVICE_RESET_LOCALLY_NOTIFICATION();

                    // log, that we are about to transmit
                    CommandClassSupportUtils.ReportAddLog(DeviceResetLocallySupportData.LogLevel, "{0} CC @ {1}: DRL Notification to {2} (triggered) prepared", CommandClassShortName, EndPointName, dstInfo);

                    // send it
                    SendUnsolicitedReport((byte[])devResetLocallyNotification, ZWave.Devices.NodeTag.Empty);

                    // log, that it has been transmitted
                    CommandClassSupportUtils.ReportAddLog(DeviceResetLocallySupportData.LogLevel, "{0} CC @ {1}: DRL Notification to {2} (triggered) sent", CommandClassShortName, EndPointName, dstInfo);

                    // trigger reset
                    if (DeviceResetLocallySupportData.ResetDeviceOnNotification)
                    {
                        // Runs only after the send call returns, so the notification goes out
                        // before the reset is requested.
                        SupportDelegates.DeviceReset.Invoke(this);
                    }

                }
                else
                {
                    // Clears the trigger on the stored settings. DeviceDataUpdate, if set, then
                    // lets listeners see the updated settings.
                    DeviceResetLocallySupportData.TriggerDeviceResetLocallyNotification = false;
                    SupportDelegates.DeviceDataUpdate?.Invoke(this);
                }
            }
        }
    }

    public class DeviceResetLocallySupportData : CommandClassSupportData
    {
        [CustomDataParameter(COMMAND_CLASS_DEVICE_RESET_LOCALLY.DEVICE_RESET_LOCALLY_VERSION, "Reset Device on Notification", UiControl.CheckBox, InputType.Boolean, EditType.Edit | EditType.View)]
        public bool ResetDeviceOnNotification { get; set; }

        [CustomDataParameterEventTrigger]
        [CustomDataParameter(COMMAND_CLASS_DEVICE_RESET_LOCALLY.DEVICE_RESET_LOCALLY_VERSION, "Trigger Reset Notification", UiControl.Button, InputType.Boolean, EditType.Edit | EditType.View)]
        public bool TriggerDeviceResetLocallyNotification { get; set; }

        public DeviceResetLocallySupportData()
        {
        }
    }
}
