/*
 * Emulates the Indicator command class for a simulated device, building replies whose layout
 * depends on the configured Version, from 1 to 4. OnHandledDelayed dispatches incoming Get,
 * Supported Get, Description Get and Set frames to the Prepare… and Handle… methods, and queues
 * any reply as a send operation. All of them read and change the shared IndicatorSupportData. The
 * outcome of a Set is kept in ResultForSv until SupervisionCallback turns it into a supervision
 * status and clears it. UpdateSupportData merges edited device data into that same model and sends
 * unsolicited reports for whatever changed.
 */
using System.Collections.Generic;
using System.Linq;
using ZWave;
using ZWave.BasicApplication;
using ZWave.BasicApplication.Operations;
using ZWave.Devices;
using ZWave.Enums;

namespace Zats.Services
{
    /// <summary>
    /// USER INTERFACE COMMAND CLASS - 0x87
    /// </summary>
    [CommandClassName("Indicator Command Class")]
    [CommandClassId(0x87)]
    [MinVersion(1)]
    [MaxVersion(4)]
    public class IndicatorSupport : CommandClassSupport
    {
        /// <summary>
        /// Backing model shared by every handler. The Indicators list order matters, because the
        /// first indicator's first property doubles as the Indicator 0 value.
        /// </summary>
        private IndicatorSupportData IndicatorSupportData { get; set; }

        /// <summary>
        /// Exposes the model through the base type. The setter's explicit cast throws
        /// InvalidCastException if it is handed any other support-data type.
        /// </summary>
        public override CommandClassSupportData CommandClassSupportData
        {
            get => IndicatorSupportData;
            set => IndicatorSupportData = (IndicatorSupportData)value;
        }

        public IndicatorSupport() : this(new IndicatorSupportData())
        {
        }

        /// <summary>
        /// Outcome of the last Set handled here. It is Undefined when the last handled command was
        /// not a Set.
        /// </summary>
        private SvResultNames ResultForSv = SvResultNames.Undefined;

        public IndicatorSupport(IndicatorSupportData indicatorSupportData) : base(0x87)
        {
            this.IndicatorSupportData = indicatorSupportData;
        }

        /// <summary>
        /// Used to reset emulated command class data.
        /// </summary>
        public override void ResetEmulation()
        {
            // Only values are zeroed; the indicators, their property lists and their descriptions
            // stay as configured.
            foreach (var ind in IndicatorSupportData.Indicators)
            {
                foreach (var prop in ind.Properties)
                {
                    prop.PropertyValue = 0;
                }
            }
            IndicatorSupportData.Indicator0Value = 0;
            // Notifies any listener, such as a UI, that the emulated data changed.
            SupportDelegates.DeviceDataUpdate?.Invoke(this);

        }
        protected override void OnHandledDelayed(DataReceivedUnit ou)
        {
            ou.SetNextActionItems();

            // Only the instance whose endpoint matches the frame's destination endpoint handles
            // it.
            if (DstNode.EndPointId == ReceivedAchData.DstNode.EndPointId)
            {
                // Source and destination are swapped so the reply goes back to the sender from the
                // endpoint that was addressed.
                NodeTag srcNodeId = ReceivedAchData.DstNode;
                NodeTag dstNodeId = ReceivedAchData.SrcNode;
                byte[] command = ReceivedAchData.Command;
                SecuritySchemes security = ReceivedAchData.SecurityScheme;
                // Checks this frame's security scheme against the network and the class's secure
                // setting. A refused frame gets no reply and no callback.
                bool handlingAllowed = IsHandlingAllowed(Network, command, security, Secure);
                // Cleared on every handled frame, so only a Set in this pass can leave a result
                // for supervision.
                ResultForSv = SvResultNames.Undefined;

                // The length check guarantees command[1], the command byte after the class byte,
                // exists.
                if (handlingAllowed && command != null && command.Length > 1 && IndicatorSupportData != null)
                {
                    byte[] responseCommand = null;
                    if (command[1] == (byte)IndicatorCommand.IndicatorGet)
                    {
                        responseCommand = PrepareIndicatorReportCmd(command);
                    }
                    else if (command[1] == (byte)IndicatorCommand.IndicatorSupportedGet)
                    {
                        responseCommand = PrepareSupportedReportCmd(command);
                    }
                    else if (command[1] == (byte)IndicatorCommand.IndicatorDescriptionGet)
                    {
                        responseCommand = PrepareDescriptionReportCmd(command);
                    }
                    else if (command[1] == (byte)IndicatorCommand.IndicatorSet)
                    {
                        ResultForSv = HandleIndicatorSetCmd(command, dstNodeId);
                    }

                    // Prepare… methods return null when the Version does not support the command,
                    // for example a Supported Get under version 1. In that case nothing is sent.
                    if (responseCommand != null && IsResponseAllowed())
                    {
                        // The reply reuses the security scheme the request arrived with.
                        var sendDataExOp = new SendDataExOperation(Network, srcNodeId, dstNodeId, responseCommand, TxOptions, TxSecOptions, security, TxOptions2);

                        ou.SetNextActionItems(sendDataExOp);
                    }
                    // Runs for every allowed command, including Set, which has no reply.
                    CommandCallback(command);
                }
            }
        }

        /// <summary>
        /// Create INDICATOR_SUPPORTED_REPORT.
        /// </summary>
        private byte[] PrepareSupportedReport(byte requestedIndicatorId)
        {
            // Versions below 2 have no supported report, so null is returned and no reply is sent.
            if (Version >= 2)
            {
                var isr = new COMMAND_CLASS_INDICATOR_V2.INDICATOR_SUPPORTED_REPORT();

                // Indicator ID 0 asks for the first supported indicator, taken as the lowest ID
                // so discovery covers every indicator whatever the list order.
                if (requestedIndicatorId == 0 && IndicatorSupportData.Indicators.Count > 0)
                {
                    requestedIndicatorId = IndicatorSupportData.Indicators.Min(ind => ind.Id);
                }
                // The lambda parameter shadows the outer name only inside the predicate. A lookup
                // miss leaves indicator null.
                var indicator = IndicatorSupportData.Indicators.Find(indicator => indicator.Id == requestedIndicatorId);
                if (indicator != null)
                {
                    List<byte> propList = new List<byte>();
                    foreach (var prop in indicator.Properties)
                    {
                        propList.Add(prop.PropertyId);
                    }
                    isr.indicatorId = requestedIndicatorId;
                    isr.nextIndicatorId = GetNextIndicatorId(requestedIndicatorId);
                    // Builds the bitmask from the property IDs of this indicator. The length field
                    // is then taken from the bitmask's byte count.
                    isr.propertySupportedBitMask = CommandClassSupportUtils.CreateBitmaskFromList(propList, 0, false);
                    isr.properties1.propertySupportedBitMaskLength = (byte)isr.propertySupportedBitMask.Count;
                }
                else
                {
                    // An unknown ID yields a report for ID 0 with no next ID and an empty bitmask,
                    // which tells the requester nothing is supported there.
                    isr.indicatorId = 0;
                    isr.nextIndicatorId = 0;
                    isr.propertySupportedBitMask = new List<byte>();
                    isr.properties1.propertySupportedBitMaskLength = (byte)isr.propertySupportedBitMask.Count;
                }
                // The report object is converted to byte[] on return.
                return isr;
            }
            return null;
        }

        /// <summary>
        /// Create command (byte[]) for INDICATOR_SUPPORTED_REPORT.
        /// </summary>
        /// <param name="command">Received command (byte[]) - INDICATOR_SUPPORTED_GET.</param>
        private byte[] PrepareSupportedReportCmd(byte[] command)
        {
            if (Version >= 2)
            {
                byte requestedIndicatorId = ((COMMAND_CLASS_INDICATOR_V2.INDICATOR_SUPPORTED_GET)command).indicatorId;
                return PrepareSupportedReport(requestedIndicatorId);
            }
            return null;
        }

        /// <summary>
        /// Create INDICATOR_DESCRIPTION_REPORT.
        /// </summary>
        private byte[] PrepareDescriptionReport(byte requestedIndicatorId)
        {
            // Descriptions exist only in version 4. Other versions return null and send nothing.
            if (Version == 4)
            {
                var ids = new COMMAND_CLASS_INDICATOR_V4.INDICATOR_DESCRIPTION_REPORT();

                ids.description = new List<byte>();
                // A description is filled only for IDs from 0x80 to 0x9F that are configured. Any
                // other ID gets a zero-length description with its ID echoed.
                if ((requestedIndicatorId >= 0x80) && (requestedIndicatorId <= 0x9f))
                {
                    var indicator = IndicatorSupportData.Indicators.Find(indicator => indicator.Id == requestedIndicatorId);
                    if (indicator != null)
                    {
                        ids.description = indicator.Description;
                    }
                }
                ids.indicatorId = requestedIndicatorId;
                // The length is derived from whatever list was chosen. With an empty list it is 0.
                ids.descriptionLength = (byte)ids.description.Count;
                return ids;
            }
            return null;
        }

        /// <summary>
        /// Create command (byte[]) for INDICATOR_DESCRIPTION_REPORT.
        /// </summary>
        /// <param name="command">Received command (byte[]) - INDICATOR_DESCRIPTION_GET.</param>
        private byte[] PrepareDescriptionReportCmd(byte[] command)
        {
            if (Version == 4)
            {
                byte requestedIndicatorId = ((COMMAND_CLASS_INDICATOR_V4.INDICATOR_SUPPORTED_GET)command).indicatorId;
                return PrepareDescriptionReport(requestedIndicatorId);
            }
            return null;
        }

        /// <summary>
        /// Create INDICATOR_REPORT.
        /// </summary>
        private byte[] PrepareIndicatorReport(byte requestedIndicatorId)
        {
            // A version 1 report carries only the stored Indicator0Value field and ignores the
            // requested ID.
            if (Version == 1)
            {
                return new COMMAND_CLASS_INDICATOR.INDICATOR_REPORT() { value =
                                IndicatorSupportData.Indicator0Value };
            }
            if (Version >= 2)
            {
                var ir = new COMMAND_CLASS_INDICATOR_V2.INDICATOR_REPORT();

                // Each property of the found indicator becomes one object in the report. For
                // example, properties 0x02=5 and 0x03=7 give two objects and an object count of 2.
                var indicator = IndicatorSupportData.Indicators.Find(indicator => indicator.Id == requestedIndicatorId);
                if (indicator != null)
                {
                    foreach (var prop in indicator.Properties)
                    {
                        ir.vg1.Add(new COMMAND_CLASS_INDICATOR_V2.INDICATOR_REPORT.TVG1()
                        {
                            indicatorId = requestedIndicatorId,
                            propertyId = prop.PropertyId,
                            value = prop.PropertyValue
                        });
                    }
                }
                else
                {
                    // An unknown ID still yields one all-zero object, so the object count is 1
                    // rather than 0.
                    ir.vg1.Add(new COMMAND_CLASS_INDICATOR_V2.INDICATOR_REPORT.TVG1()
                    {
                        indicatorId = 0,
                        propertyId = 0,
                        value = 0
                    });
                }

                // The stored value is only a fallback. Below, it is replaced by the first property
                // of the first indicator in list order whenever one exists.
                ir.indicator0Value = IndicatorSupportData.Indicator0Value;
                if (IndicatorSupportData.Indicators.Count > 0 && IndicatorSupportData.Indicators[0].Properties.Count > 0)
                {
                    ir.indicator0Value = IndicatorSupportData.Indicators[0].Properties[0].PropertyValue;
                }
                // The count is taken after filling, so it always matches the objects actually
                // added.
                ir.properties1.indicatorObjectCount = (byte)ir.vg1.Count;
                return ir;
            }

            return null;
        }

        /// <summary>
        /// Create command (byte[]) for INDICATOR_REPORT.
        /// </summary>
        /// <param name="command">Received command (byte[]) - INDICATOR_GET.</param>
        private byte[] PrepareIndicatorReportCmd(byte[] command)
        {
            if (Version == 1)
            {
                // A version 1 Get carries no indicator ID. The 0 is a placeholder that the version
                // 1 branch ignores.
                byte requestedIndicatorId = 0;
                return PrepareIndicatorReport(requestedIndicatorId);
            }
            else if (Version >= 2)
            {
                byte requestedIndicatorId = ((COMMAND_CLASS_INDICATOR_V2.INDICATOR_GET)command).indicatorId;
                return PrepareIndicatorReport(requestedIndicatorId);
            }

            return null;
        }

        /// <summary>
        /// Applies a Set to the model and returns Successful or Failed. Version 1 uses
        /// indicator0Value and ignores indicatorsToSet, which may be null there. Version 2 and
        /// later use indicatorsToSet and fall back to indicator0Value only when that list is empty.
        /// Reports and UI notification follow the ReportTypes flags and updateUI.
        /// </summary>
        private SvResultNames HandleIndicatorSet(byte indicator0Value, List<Indicator> indicatorsToSet, bool updateUI, NodeTag srcNode)
        {
            if (Version == 1)
            {
                // In version 1 the value is validated against the property ID of the first
                // indicator's first property, and it is stored there.
                if (IndicatorSupportData.Indicators.Count > 0 && IndicatorSupportData.Indicators[0].Properties.Count > 0 &&
                    IndicatorSupportData.ValidatePropertyValue(IndicatorSupportData.Indicators[0].Properties[0].PropertyId, indicator0Value))
                {
                    // An unchanged value still succeeds but triggers no report and no UI update.
                    if (IndicatorSupportData.Indicators[0].Properties[0].PropertyValue != indicator0Value)
                    {
                        IndicatorSupportData.Indicators[0].Properties[0].PropertyValue = indicator0Value;
                        if (ReportTypes.HasFlag(ReportTypes.OnStateChange))
                        {
                            // The report is built for the first indicator's ID and is sent toward
                            // the node that issued the Set.
                            SendUnsolicitedReport(PrepareIndicatorReport(IndicatorSupportData.Indicators[0].Id), srcNode);
                        }
                        if (updateUI)
                        {
                            SupportDelegates.DeviceDataUpdate?.Invoke(this);
                        }
                    }
                    return SvResultNames.Successful;
                }
                
                return SvResultNames.Failed;
            }
            else if (Version >= 2)
            {
                if (indicatorsToSet.Count == 0)
                {
                    // With no objects, the Indicator 0 value is written straight to the first
                    // property, without validation, reports or UI update.
                    if (IndicatorSupportData.Indicators.Count > 0 && IndicatorSupportData.Indicators[0].Properties.Count > 0)
                    {
                        IndicatorSupportData.Indicators[0].Properties[0].PropertyValue = indicator0Value;

                        return SvResultNames.Successful;
                    }
                    return SvResultNames.Failed;
                }

                // Starts as Successful. Any rejected property turns it into Failed, and later
                // successes never restore it, although processing continues.
                SvResultNames result = SvResultNames.Successful;
                List<byte> wasUpdated = new List<byte>();
                foreach (var indToSet in indicatorsToSet)
                {
                    foreach (var propToSet in indToSet.Properties)
                    {
                        // Property 0x10 is always refused here, even when the indicator lists it.
                        if (propToSet.PropertyId == 0x10)
                        {
                            result = SvResultNames.Failed;
                            continue;
                        }

                        if (!IndicatorSupportData.ValidatePropertyValue(propToSet.PropertyId, propToSet.PropertyValue))
                        {
                            result = SvResultNames.Failed;
                            continue;
                        }

                        // Objects for unknown indicator IDs mark the result Failed and change
                        // nothing.
                        var destIndicator = IndicatorSupportData.Indicators.Find(indObj => indObj.Id == indToSet.Id);
                        if (destIndicator != null)
                        {
                            // The first object aimed at an indicator zeroes all its properties
                            // once. Properties not named in the Set therefore end at 0, while
                            // several objects for the same indicator add up. For example, objects
                            // (0x50, 0x02, 5) and (0x50, 0x03, 7) leave 0x02=5, 0x03=7 and every
                            // other property of 0x50 at 0.
                            if (!wasUpdated.Contains(destIndicator.Id))
                            {
                                destIndicator.Properties.ForEach(prop => prop.PropertyValue = 0);
                                wasUpdated.Add(destIndicator.Id);
                            }

                            var dstProperty = destIndicator.Properties.Find(property => property.PropertyId == propToSet.PropertyId);
                            if (dstProperty != null)
                            {
                                if (dstProperty.PropertyValue != propToSet.PropertyValue)
                                {
                                    dstProperty.PropertyValue = propToSet.PropertyValue;
                                }
                            }
                            else
                            {
                                // The indicator exists but lacks this property. Its properties
                                // were already zeroed above.
                                result = SvResultNames.Failed;
                            }
                        }
                        else
                        {
                            result = SvResultNames.Failed;
                        }
                    }

                    // Reporting and UI notification happen once per object in indicatorsToSet. Two
                    // objects for one indicator produce two reports.
                    if (ReportTypes.HasFlag(ReportTypes.OnStateChange))
                    {
                        SendUnsolicitedReport(PrepareIndicatorReport(indToSet.Id), srcNode);
                    }

                    if (updateUI)
                    {
                        SupportDelegates.DeviceDataUpdate?.Invoke(this);
                    }
                }

                return result;
            }
            return SvResultNames.Failed;
        }

        private SvResultNames HandleIndicatorSetCmd(byte[] command, NodeTag srcNode)
        {
            if (Version == 1)
            {
                // A version 1 Set carries a single value. Passing null for the list is fine
                // because the version 1 branch never reads it.
                byte indicator0Value = ((COMMAND_CLASS_INDICATOR.INDICATOR_SET)command).value;
                return HandleIndicatorSet(indicator0Value, null, true, srcNode);
            }
            else if (Version >= 2)
            {
                var indicatorsToSet = new List<Indicator>();

                var indicatorSet = (COMMAND_CLASS_INDICATOR_V2.INDICATOR_SET)command;
                // An object count of 0 means only the Indicator 0 value is meaningful, so the
                // empty list sends HandleIndicatorSet to its fallback path.
                if (indicatorSet.properties1.indicatorObjectCount == 0)
                {
                    return HandleIndicatorSet(indicatorSet.indicator0Value, indicatorsToSet, true, srcNode);
                }

                foreach (var item in indicatorSet.vg1)
                {
                    // Each object is wrapped as a one-property indicator with an empty
                    // description, which HandleIndicatorSet then merges by ID.
                    List<IndicatorProperty> properties = new List<IndicatorProperty>() { new IndicatorProperty(item.propertyId, item.value) };
                    indicatorsToSet.Add(new Indicator(item.indicatorId, properties, string.Empty));
                }

                // Zero is passed for indicator0Value because it is unused when the list is
                // non-empty.
                return HandleIndicatorSet(0, indicatorsToSet, true, srcNode);
            }
            return SvResultNames.Failed;
        }

        /// <summary>
        /// Returns the smallest configured ID above the current one, or 0 when none exists. With
        /// IDs {0x50, 0x01, 0x30}, current 0x01 gives 0x30, and current 0x50 gives 0.
        /// </summary>
        private byte GetNextIndicatorId(byte currentIndicatorId)
        {
            //find indicator ID greater than provided indicator ID. Starting from the lowest ID (return 0 if not found) 
            var result = IndicatorSupportData.Indicators.OrderBy(ind => ind.Id).FirstOrDefault(ind => ind.Id > currentIndicatorId);
            if (result != null)
            {
                return result.Id;
            }
            return 0;
        }

        public override void SupervisionCallback(COMMAND_CLASS_SUPERVISION.SUPERVISION_GET supervisionGet, COMMAND_CLASS_SUPERVISION.SUPERVISION_REPORT supervisionReport)
        {
            // NoSupport is returned if no Set result is pending or if the encapsulated command
            // belongs to another class.
            if (ResultForSv == SvResultNames.Undefined || supervisionGet.encapsulatedCommand[0] != CommandClassId)
            {
                supervisionReport.status = (byte)SupervisionCommandResults.NoSupport;
                return;
            }

            // Defaults to Fail, and becomes Success only for a Set whose recorded result was
            // Successful.
            supervisionReport.status = (byte)SupervisionCommandResults.Fail;
            if (supervisionGet.encapsulatedCommand[1] == (byte)IndicatorCommand.IndicatorSet && ResultForSv == SvResultNames.Successful)
            {
                supervisionReport.status = (byte)SupervisionCommandResults.Success;
            }
            // Clears the result so a later supervision request cannot reuse it.
            ResultForSv = SvResultNames.Undefined;
        }

        /// <summary>
        /// Updates support data from device's data.
        /// </summary>
        /// <param name="data">A support data object to update from.</param>
        public override void UpdateSupportData(CommandClassSupportData data)
        {
            // Merges edited device data into the model and sends unsolicited reports for the
            // changes. Indicators missing from the new data are dropped. Changed ones are replaced
            // by the new object, and unknown ones are added. Reports are collected during the loop
            // and sent afterwards. A data object of another type is ignored.
            var newData = data as IndicatorSupportData;
            if (newData != null)
            {
                if (IndicatorSupportData.Indicator0Value != newData.Indicator0Value)
                {
                    IndicatorSupportData.Indicator0Value = newData.Indicator0Value;
                }

                // Drops indicators whose IDs no longer appear. No report is sent for a removal.
                List<Indicator> removedIndicators = IndicatorSupportData.Indicators.FindAll(x => newData.Indicators.Find(y => y.Id == x.Id) == null);
                if (removedIndicators.Count > 0)
                {
                    removedIndicators.ForEach(x => IndicatorSupportData.Indicators.Remove(x));
                }

                // Reports are collected first so every indicator is merged before any report is
                // built or sent.
                List<byte[]> commandsToSend = new List<byte[]>();
                foreach (Indicator newInd in newData.Indicators)
                {
                    bool sendReport = false, sendSupportReport = false, sendDescriptionReport = false;
                    // Indicators are matched by ID only. Their order in the new data decides the
                    // order of the collected reports.
                    var destIndicator = IndicatorSupportData.Indicators.Find(x => x.Id == newInd.Id);
                    if (destIndicator != null)
                    {
                        // Check for changed description
                        if (!destIndicator.Description.SequenceEqual(newInd.Description))
                        {
                            // A description change alone is enough to replace the indicator and,
                            // under OnCapabilityChange, to send a description report.
                            sendDescriptionReport = true;
                        }

                        // Check for changed supported properties
                        List<IndicatorProperty> removedProps = destIndicator.Properties.FindAll(x => newInd.Properties.Find(y => y.PropertyId == x.PropertyId) == null);
                        // If any property was removed, value changes are not checked. A support
                        // report still covers the change, but no state report is produced.
                        if (removedProps.Count > 0) { sendSupportReport = true; }
                        else
                        {
                            // Check for changed values
                            foreach (var newProp in newInd.Properties)
                            {
                                // The scan stops at the first difference, since any difference
                                // replaces the whole indicator.
                                var dstProperty = destIndicator.Properties.Find(x => x.PropertyId == newProp.PropertyId);
                                if (dstProperty != null)
                                {
                                    if (dstProperty.PropertyValue != newProp.PropertyValue)
                                    {
                                        // Update value
                                        sendReport = true;
                                        break;
                                    }
                                }
                                else
                                {
                                    // A property present only in the new data changes the
                                    // supported set.
                                    sendSupportReport = true;
                                    break;
                                }
                            }
                        }

                        // Update whole Indicator if low-level update was necessary
                        if (sendReport | sendSupportReport | sendDescriptionReport)
                        {
                            // The old indicator is removed and the new one appended, so a changed
                            // indicator moves to the end of the list. That can change which
                            // indicator counts as first for Indicator 0.
                            IndicatorSupportData.Indicators.Remove(destIndicator);
                            IndicatorSupportData.Indicators.Add(newInd);
                        }
                    }
                    else
                    {
                        // Add whole Indicator
                        sendReport = true; sendSupportReport = true; sendDescriptionReport = true;
                        // A new indicator gets all three reports, each subject to its own
                        // ReportTypes flag.
                        IndicatorSupportData.Indicators.Add(newInd);
                    }

                    // Check if reports enabled and send them if necessary
                    if (sendReport && ReportTypes.HasFlag(ReportTypes.OnStateChange))
                    {
                        // The report is built from the merged model, so it already reflects the
                        // new values.
                        commandsToSend.Add(PrepareIndicatorReport(newInd.Id));
                    }
                    if (sendSupportReport && ReportTypes.HasFlag(ReportTypes.OnCapabilityChange))
                    {
                        // Under version 1 this returns null, and under versions below 4 the
                        // description report is also null. Those null entries are still queued and
                        // passed on for sending.
                        commandsToSend.Add(PrepareSupportedReport(newInd.Id));
                    }
                    if (sendDescriptionReport && ReportTypes.HasFlag(ReportTypes.OnCapabilityChange))
                    {
                        commandsToSend.Add(PrepareDescriptionReport(newInd.Id));
                    }
                }

                foreach (var cmd in commandsToSend)
                {
                    // NodeTag.Empty is passed as the node, since no request triggered these
                    // reports.
                    SendUnsolicitedReport(cmd, NodeTag.Empty);
                }

                // The UI is notified once after the merge, even if nothing changed.
                SupportDelegates.DeviceDataUpdate?.Invoke(this);
            }
        }
    }
}
