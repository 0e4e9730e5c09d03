/*
 * Drives a device emulator through a scripted series of state changes, one command class at a
 * time, over a frontend proxy. A test method builds a support-data object, stores it in a
 * dictionary keyed by endpoint byte, and passes it to EmulatedDeviceUpdate together with the COM
 * port and the command-class id cast to byte. The dictionary holds a reference to that object, so
 * most tests change fields on it in place and send the same dictionary again. Thread.Sleep calls
 * between sends block the calling thread, which spaces the states out in time. The public entry
 * point sets a shared static log level first and then runs one test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JsonRPC.Frontend.Proxies;

namespace Zats.Services {
  /// <summary>
  /// Test script for command-class support data. All members are static and keep no state between
  /// methods. Every test method needs a COM port string and a live FrontendServicesProxy from its
  /// caller. Each test blocks the calling thread for the whole script, which for some tests is tens
  /// of seconds.
  /// </summary>
  public class CommandClassSupportTests {
    /// <summary>Prepare association test values</summary>
    private static AssociationSupportData PrepareAssociationGroups() {
      // A fresh object is built on every call, so a test that changes the result, as
      // MultiChannelAssociationTest does, cannot affect any other test.
      var data = new AssociationSupportData();
      data.LogLevel = 133;

      // Three groups with ids 1, 2 and 7. Later code reaches them by list index (0, 1, 2), not by
      // group id, so the list order here must match the indexes used below.
      data.AssociationGroups = new List<AssociationGroupEx> {
        // Lifeline
        new (1, 120, "Lifeline FL", AgiProfile.GenericLifeline,
              new byte[] { 0x71, 0x05, 0x5a, 0x01, 0x80, 0x03, 0x26, 0x03, 0x87, 0x03 }),
        // Push button
        new (2, 1, "alarm EP 1 FL", (AgiProfile)0x3105, new byte[]
          { 0x71, 0x05, 0x31, 0x05 }),
        new (7, 7, "alarm EP 2 FL اختبار المعلمة end2", (AgiProfile)0x3201, new byte[]
          { 0x32, 0x02, 0x71, 0x05 })
      };
      // The node lists are assigned after the list is built, by index, so index 0 is the lifeline
      // group (id 1) and it gets two associated entries.
      data.AssociationGroups[0].AssociatedNodeIds = new List<AssociationGroupEx.NodeIdEx>
          { new (3, 0, false), new (4, 0, false), };
      // Group index 1 (id 2) is given an empty but non-null list, so it has no associations while
      // its list still exists.
      data.AssociationGroups[1].AssociatedNodeIds = new List<AssociationGroupEx.NodeIdEx> {};
      // Group index 2 (id 7) gets two entries. PrepareAssociationGroups therefore sets up four
      // associated entries in total, across two of its three groups.
      data.AssociationGroups[2].AssociatedNodeIds = new List<AssociationGroupEx.NodeIdEx>
          { new (11, 0, false), new (12, 0, false) };

      return data;
    }

    /// <summary>Prepare association test values</summary>
    private static AssociationSupportData PrepareLifeline() {
      // A single-group variant used to set up an association before another command class is sent,
      // as in DeviceResetLocallyTest.
      var data = new AssociationSupportData();
      data.LogLevel = 0x85;

      data.AssociationGroups = new List<AssociationGroupEx> {
        // Lifeline
        new (1, 5, "Lifeline", AgiProfile.GenericLifeline,
              new byte[] { 0x71, 0x05, 0x5a, 0x01, 0x26, 0x03 }),
      };
      // The one lifeline group gets three associated entries, in the order given here.
      data.AssociationGroups[0].AssociatedNodeIds = new List<AssociationGroupEx.NodeIdEx> {
        new (1, 0, false), new (5, 0, false), new (7, 0, false),
      };

      return data;
    }

    // Test: Association, AssociationGroupInfo
    private static void AssociationTest(string comPort, FrontendServicesProxy proxy) {
      // Builds fresh group data and sends it under endpoint key 0 with the Association
      // command-class id.
      var data = PrepareAssociationGroups();
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { 0, data } };
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.Association, commandClassSupportList);
    }

    // Test: Association, AssociationGroupInfo
    private static void AssociationGroupInfoTest(string comPort, FrontendServicesProxy proxy) {
      // Sends the same prepared group data as AssociationTest. Only the command-class id passed to
      // the proxy differs.
      var data = PrepareAssociationGroups();
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { 0, data } };
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.AssociationGroupInfo, commandClassSupportList);
    }

    // Test: Multi Channel Association
    private static void MultiChannelAssociationTest(string comPort, FrontendServicesProxy proxy) {
      var data = PrepareAssociationGroups();
      // Changes the first entry of the first group, which is built with the values (3, 0, false).
      // It gets endpoint 2 and is marked multi-channel before sending, so only that one entry
      // differs from the plain association data.
      data.AssociationGroups[0].AssociatedNodeIds[0].EndPoint = 2;
      data.AssociationGroups[0].AssociatedNodeIds[0].IsMultiChannel = true;
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { 0, data } };
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.MultiChannelAssociation, commandClassSupportList);
    }

    // Test: Anti-Theft
    private static void AntiTheftTest(string comPort, FrontendServicesProxy proxy) {
      // Sends one AntiTheftSupportData object three times. Between sends it changes the lock
      // state, then the magic code, then the hint and the restricted flag, with 2 s waits.
      var data = new AntiTheftSupportData { LogLevel = 0x5D };
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { 0, data } };

      // Lock+DS5000BC
      data.IsRestricted        = false;
      data.State               = AntiTheftStateNames.Unlocked;
      data.ManufacturerId      = 0x1234;
      data.LockingEntityId     = 0xABCD;
      data.AntiTheftHint       = new List<byte> { 0x51, 0x52, 0x53};  // QRS
      data.MagicCode           = new List<byte> { 0x31, 0x32, 0x38, 0x39 }; // 1289
      // The first send goes out with State set to Unlocked and IsRestricted set to false.
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.AntiTheft, commandClassSupportList);

      // Delay
      System.Threading.Thread.Sleep(2000);
      // The dictionary still refers to data, so these field changes are part of the next send
      // without building a new dictionary.
      data.State = AntiTheftStateNames.Locked;
      data.MagicCode = new List<byte> { 0x41, 0x42, 0x48, 0x49, 0x4A }; // ABHIJ
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.AntiTheft, commandClassSupportList);

      // Delay
      System.Threading.Thread.Sleep(2000);
      // The bytes depend on the platform's default text encoding. For this ASCII-only text they
      // match the characters one to one.
      data.AntiTheftHint = System.Text.Encoding.Default.GetBytes("NewHint").ToList();
      data.IsRestricted  = true;
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.AntiTheft, commandClassSupportList);
    }

    // Test: Barrier Operator
    private static void BarrierOperatorTest(string comPort, FrontendServicesProxy proxy) {
      // Registers two subsystems and sends them. The first subsystem's state is then changed, and
      // after that a Closed-to-Open movement and an Open-to-Closed movement are started.
      var data = new BarrierOperatorSupportData { LogLevel = 0x66 };
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { 0, data } };

      data.SupportedSubsystemTypes.Add(new BarrierOperatorSubsystem(BarrierOperatorSubsystemTypes.BarrierEventSignalingSubsystem, BarrierOperatorSubsystemStateNames.Inactivate));
      data.SupportedSubsystemTypes.Add(new BarrierOperatorSubsystem(BarrierOperatorSubsystemTypes.BarrierPositionIndicatorAndAudibleNotificationSubsystem, BarrierOperatorSubsystemStateNames.Inactivate));

      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.BarrierOperator, commandClassSupportList);

      // Delay
      System.Threading.Thread.Sleep(3000);
      // Index 0 is the event-signaling subsystem added first above. Reordering the two Add calls
      // would change which subsystem this edits.
      data.SupportedSubsystemTypes[0].SubsystemState = BarrierOperatorSubsystemStateNames.NotInitialized;
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.BarrierOperator, commandClassSupportList);

      // Start barrier open movement
      System.Threading.Thread.Sleep(3000);
      // Setting a current state different from the target state starts a movement from Closed to
      // Open.
      data.CurrentState = BarrierOperatorStateNames.Closed;
      data.TargetState  = BarrierOperatorStateNames.Open;
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.BarrierOperator, commandClassSupportList);
      // The wait is the transition time plus 3 s, so the close movement starts only after the open
      // movement should be complete. For example, a TransitionTimeSec of 10 gives (10 + 3) * 1000
      // = 13000 ms.
      System.Threading.Thread.Sleep((data.TransitionTimeSec + 3) * 1000);

      // Start barrier close movement
      data.CurrentState = BarrierOperatorStateNames.Open;
      // This starts the reverse movement, from Open to Closed. The method returns right after this
      // send without waiting for the movement.
      data.TargetState  = BarrierOperatorStateNames.Closed;
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.BarrierOperator, commandClassSupportList);
    }

    // Test: Battery
    private static void BatteryTest(string comPort, FrontendServicesProxy proxy) {
      // A single send that sets the battery level to 15 and the maximum capacity to 0xAA under
      // endpoint key 0.
      var data = new BatterySupportData { LogLevel = 0x80 };
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { 0, data } };

      data.BatteryLevel = 15;
      data.MaximumCapacity = 0xAA;

      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.Battery, commandClassSupportList);
    }

    // Test: Binary Switch
    private static void BinarySwitchTest(string comPort, FrontendServicesProxy proxy) {
      // Each send here builds a new dictionary and object inline, so the two updates share no
      // state. Endpoint 0 is moved from current 0 to target 0xFF, with a duration of 0x0A, which
      // is 10.
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.BinarySwitch, new Dictionary<byte, CommandClassSupportData> {
        // End point 0 - turning ON in 10 seconds
        { 0, new BinarySwitchSupportData {
                   CurrentState = 0, TargetState = 0xFF, Duration = 0x0A, LogLevel = 1, } },
      });

      // Delay
      System.Threading.Thread.Sleep(2000);

      // The second update targets endpoint key 1 instead of 0, moving from 0xFF to 0 with a
      // duration of 4. It is sent 2 s after the endpoint 0 transition started, so both endpoints
      // may be in transition at once.
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.BinarySwitch, new Dictionary<byte, CommandClassSupportData> {
        // End point 1 - turning OFF in 4 seconds
        { 1, new BinarySwitchSupportData {
                   CurrentState = 0xFF, TargetState = 0x0, Duration = 0x04, LogLevel = 2, } },

      });
    }

    // Test: Central Scene
    private static void CentralSceneTest(string comPort, FrontendServicesProxy proxy) {
      // Scene 1 is registered and sent. Then slow refresh is switched on and scene 3 is added to
      // the same object, so the second send carries both scenes.
      var data = new CentralSceneSupportData { LogLevel = 0x5B };
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { 0, data } };

      data.AddScene(1, new List<SceneKeyAttribute> {
          SceneKeyAttribute.KeyPressed1Time, SceneKeyAttribute.KeyReleased,  });

      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.CentralScene, commandClassSupportList);

      // Delay
      System.Threading.Thread.Sleep(2000);

      // Both slow-refresh flags are set before the second send, so they are not part of the first
      // send.
      data.SlowRefreshIsSupported = true;
      data.SlowRefreshIsActive    = true;
      data.AddScene(3, new List<SceneKeyAttribute> {
          SceneKeyAttribute.KeyHeldDown, SceneKeyAttribute.KeyReleased,  });

      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.CentralScene, commandClassSupportList);
    }

    // Test: Color Switch
    private static void ColorSwitchTest(string comPort, FrontendServicesProxy proxy) {
      // Three sends: first Red and Blue, then a new list with Warm, Red and Blue, then target
      // values and durations on two components of that new list.
      var data = new ColorSwitchSupportData { LogLevel = 0x33 };
      data.SupportedColorComponents = new List<ColorComponent> { new ColorComponent(ColorComponentIds.Red),  new ColorComponent(ColorComponentIds.Blue) };
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { 0, data } };
      data.FactoryDefaultSetDuration   = 2;
      data.FactoryDefaultLevelDuration = 24;
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.ColorSwitch, commandClassSupportList);

      // Delay
      System.Threading.Thread.Sleep(2000);
      // Builds a new list instead of changing the old one. The earlier two-component list stays as
      // it was, and data now refers to the new one.
      var colors = new List<ColorComponent> {
        new ColorComponent(ColorComponentIds.Warm),
        new (ColorComponentIds.Red),
        new  (ColorComponentIds.Blue),
      };
      data.SupportedColorComponents = colors;
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.ColorSwitch, commandClassSupportList);

      // Delay
      System.Threading.Thread.Sleep(2000);
      var component = data.SupportedColorComponents.Find(x => x.ColorId == ColorComponentIds.Warm);
      component.TargetValueB           =  0xFF;
      component.DurationTransitionSec   = 5;

      // Blue gets target 0x80 with 7 s while Warm gets 0xFF with 5 s, so the third send starts two
      // transitions with different lengths.
      component = data.SupportedColorComponents.Find(x => x.ColorId == ColorComponentIds.Blue);
      component.TargetValueB           = 0x80;
      component.DurationTransitionSec   = 7;

      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.ColorSwitch, commandClassSupportList);
    }

    // Test: Configuration
    private static void ConfigurationTest(string comPort, FrontendServicesProxy proxy) {
      // Adds five parameters and sends them. After 2 s, the default value of the first one added
      // is changed and the set is sent again.
      var data = new ConfigurationSupportData { LogLevel = 0x70 };
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { 0, data } };

      data.IgnoreBulkCommandsV4 = false;

      data.Params.Add(new ConfigurationParam(1, 1, 00, -10, 99, 30));
      data.Params.Add(new ConfigurationParam(4, 4, 55, -5,  80, -5, ConfigurationParameterFormatNames.SignedInteger, "Name4", "Info4 signed negative"));
      data.Params.Add(new ConfigurationParam(2, 1, 25,  2,  100, 20, ConfigurationParameterFormatNames.SignedInteger, "Name2 ÄÖÜäöüß", "Info2 signed positive اختبار المعلمة end2"));
      data.Params.Add(new ConfigurationParam(22, 2, 7,  4, 100, 20, ConfigurationParameterFormatNames.UnsignedInteger, "Name22", "Info22 unsigned", true));
      // IgnoreBulkCommandsV4 is set to false just above, so this branch always runs and parameter
      // 258 is always added.
      if (!data.IgnoreBulkCommandsV4) {
        data.Params.Add(new ConfigurationParam(258, 4, 5,  -30, 0x9999, 50, ConfigurationParameterFormatNames.SignedInteger, "Name258", "Info258 does not fit a single Z-Wave frame"));
      }
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.Configuration, commandClassSupportList);

      // Delay
      System.Threading.Thread.Sleep(2000);

      // Params[0] is the parameter with number 1, whose default value was 00 at construction.
      data.Params[0].DefaultValue = 35;
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.Configuration, commandClassSupportList);
    }

    // Test: Device Reset Locally
    private static void DeviceResetLocallyTest(string comPort, FrontendServicesProxy proxy) {
      // The lifeline association is sent first, so the emulated device already has association
      // data when the reset is triggered.
      var associationData = PrepareLifeline();
      var commandClassSupportListAssociation = new Dictionary<byte, CommandClassSupportData> { 
        { 0, associationData } };
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.Association, commandClassSupportListAssociation);

      // Perform device reset locally
      var data = new DeviceResetLocallySupportData { LogLevel = 0x5A };
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { 0, data } };

      // Set parameters
      data.TriggerDeviceResetLocallyNotification = true;
      // Sending DeviceResetLocally with TriggerDeviceResetLocallyNotification set to true is the
      // reset step. It comes after the association send above.
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.DeviceResetLocally, commandClassSupportList);
    }

    // Test: Door Lock
    private static void DoorLockTest(string comPort, FrontendServicesProxy proxy) {
      // Sends the capabilities first. It then starts a timed UnsecuredTimeout operation of 0 min 7
      // s, waits 10 s, starts a constant Unsecured operation, waits 3 s, and finally sets the door
      // conditions with NotAvailable as the target.
      var data = new DoorLockSupportData { LogLevel = 0x62 };
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { 0, data } };

      // Lock+DS5000BC
      data.SimulatedDuration             = 0x00;
      data.InitialDoorCondition          = 0x01;
      data.InitialDoorLockMode           = DoorLockModes.NotAvailable;
      data.SupportedOperationTypesList   = new List<DoorLockOperationTypes> { DoorLockOperationTypes.Constant, DoorLockOperationTypes.Timed, };
      data.SupportedDoorLockModes        = new List<DoorLockModes> { DoorLockModes.Unsecured, DoorLockModes.UnsecuredTimeout, DoorLockModes.Closed, DoorLockModes.ClosedTimeout, DoorLockModes.NotAvailable,  };
      data.SupportedOutsideHandleModesBitMask = 0x0F;
      data.SupportedInsideHandleModesBitMask  = 0x0F;
      data.SupportedDoorComponents       = 0x06;
      data.AutoRelockSupport             = true;
      data.AutoRelockReportRemainingTime = false;
      data.HoldAndReleaseSupport         = true;
      data.TwistAssistSupport            = true;
      data.BlockToBlockSupport           = true;

      // The first send carries only the supported modes and flags. OperationType and the target
      // mode are set afterwards, so they are not part of this send.
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.DoorLock, commandClassSupportList);

      // Start timed 'Unsecured' door lock operation with 7 seconds timeout (c.f. Ch. 6.4.17.1)
      data.OperationType               = DoorLockOperationTypes.Timed;
      data.TwistAssistSupport          = false; // Operation not allowed because Twist Assit is supported
      data.LockTimeOutMinutes          = 0;
      data.LockTimeOutSeconds          = 7;
      data.TargetDoorLockMode          = DoorLockModes.UnsecuredTimeout;
      // The timeout is LockTimeOutMinutes 0 plus LockTimeOutSeconds 7. The 10 s sleep that follows
      // is longer than those 7 s, so the timed operation can run its full length before the next
      // send.
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.DoorLock, commandClassSupportList);

      // Wait for 10 seconds after timed operation terminated for change to 'Unsecured timeout'
      System.Threading.Thread.Sleep(10000);

      // Start constant 'Unsecured' operation
      data.OperationType               = DoorLockOperationTypes.Constant;
      data.TargetDoorLockMode          = DoorLockModes.Unsecured;
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.DoorLock, commandClassSupportList);

      // Wait 3 seconds
      System.Threading.Thread.Sleep(3000);

      // Final change to 'Closed'
      data.CurrentDoorLockMode         = DoorLockModes.Unsecured;
      // These door-condition values are sent together with CurrentDoorLockMode Unsecured and
      // TargetDoorLockMode NotAvailable in the last update.
      data.DoorConditionDoor           = 0;
      data.DoorConditionBolt           = 2;
      data.DoorConditionLatch          = 4;
      data.TargetDoorLockMode          = DoorLockModes.NotAvailable;
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.DoorLock, commandClassSupportList);
    }

    // Test: Entry Control
    private static void EntryControlTest(string comPort, FrontendServicesProxy proxy) {
      // A single send that sets the key cache size and timeout, ten supported keys, four data
      // types and the listed event types.
      var data = new EntryControlSupportData { LogLevel = 0x6F };
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { 0, data } };

      // Lock+DS5000BC
      data.KeyCacheSize                  = 0x06;
      data.KeyCacheTimeout               = 0x03;
      data.SupportedKeysList             = new byte[] { 0x30, 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38, 0x39 };
      data.SupportedDataTypesList        = new List<EntryControlDataTypeNames> { EntryControlDataTypeNames.None, EntryControlDataTypeNames.ASCII, EntryControlDataTypeNames.Status, EntryControlDataTypeNames.MD5 };
      data.SupportedEventTypesList       = new List<EntryControlEventTypeNames> { EntryControlEventTypeNames.CachingOfKeysStarted, EntryControlEventTypeNames.CachedKeysAreReported, EntryControlEventTypeNames.NonSecureKeyMessageReceived, EntryControlEventTypeNames.KeyPressed, EntryControlEventTypeNames.KeyReleased, EntryControlEventTypeNames.KeyHeldDown, EntryControlEventTypeNames.InvalidCodeEntered, EntryControlEventTypeNames.CachedKeysAreReportedButTheyAreInvalid, EntryControlEventTypeNames.Arm1Attempt, EntryControlEventTypeNames.Arm2Attempt, EntryControlEventTypeNames.Arm3Attempt, EntryControlEventTypeNames.Arm4Attempt, EntryControlEventTypeNames.Disarm1Attempt, EntryControlEventTypeNames.Disarm2Attempt, EntryControlEventTypeNames.Disarm3Attempt, EntryControlEventTypeNames.Disarm4Attempt, EntryControlEventTypeNames.Alarm1Attempt, EntryControlEventTypeNames.Alarm2Attempt, EntryControlEventTypeNames.Alarm3Attempt, EntryControlEventTypeNames.Alarm4Attempt, EntryControlEventTypeNames.ASCIICharRXTimeout, EntryControlEventTypeNames.MDCheckSRX, EntryControlEventTypeNames.AddCodeAttempt, EntryControlEventTypeNames.DeleteCodeAttempt, EntryControlEventTypeNames.MDCheckRX };

      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.EntryControl, commandClassSupportList);
    }

    // Test: Firmware Update Meta Data
    private static void FirmwareUpdateMdTest(string comPort, FrontendServicesProxy proxy) {
      // A single send with a maximum fragment size of 40 and one firmware target.
      var data = new FirmwareUpdateMdSupportData { LogLevel = 0x7A };
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { 0, data } };

      // Lock+DS5000BC
      data.MaxFragmentSize = 40;
      // FirmwareTargets is used without being assigned, so the constructor must create the list.
      // The last argument is a two-byte array of zeros.
      data.FirmwareTargets.Add(new FirmwareTarget(1, true, new byte[]{0x00, 0x01}, new byte[2]));

      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.FirmwareUpdateMd, commandClassSupportList);
    }

    // Test: Indicator
    private static void IndicatorTest(string comPort, FrontendServicesProxy proxy) {
      var libWave = 4;

      // Controller version matters
      var data = new IndicatorSupportData { LogLevel = 0x01 };
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { 0, data } };

      // Lock+DS5000BC
      data.AddIndicator(0x08, 2, 5);
      // This repeats the call above with the same arguments.
      data.AddIndicator(0x08, 2, 5); // Overwrite duplicate id
      data.AddIndicator(IndicatorIdNames.BackLighting,        IndicatorPropertyNames.Timeout, 0x1E);
      data.AddIndicator(IndicatorIdNames.BackLighting,        IndicatorPropertyNames.Status,  0x55);
      data.AddIndicator(IndicatorIdNames.ManufacturerDefined, IndicatorPropertyNames.Low,      0x00);
      // With libWave set to 4, both ZniiaSpecialAppearance properties are always added.
      if (libWave >= 4) {
        data.AddIndicator(IndicatorIdNames.ZniiaSpecialAppearance, IndicatorPropertyNames.Status,      0x63, "Description 3 äöü");
        data.AddIndicator(IndicatorIdNames.ZniiaSpecialAppearance, IndicatorPropertyNames.HoursMinutes, 0x32);
      }
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.Indicator, commandClassSupportList);

      // Guards the Indicators[0] accesses below. If there are no indicators, only the first send
      // happens.
      if (data.Indicators.Count > 0) {
        // Test initial property value setting
        System.Threading.Thread.Sleep(2000);
        data.Indicators[0].Properties[0].PropertyValue = 0x07;
        proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.Indicator, commandClassSupportList);

        // Test initial property id setting
        System.Threading.Thread.Sleep(2000);
        data.Indicators[0].Properties[0].PropertyId = 3;
        proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.Indicator, commandClassSupportList);

        // Test indicator property overwrite
        System.Threading.Thread.Sleep(2000);
        // Replaces the list with a copy sorted by indicator Id. The loop then raises the first
        // property id of every indicator by one before the last send.
        data.Indicators = data.Indicators.OrderBy(indId => indId.Id).ToList();
        foreach (var indicator in data.Indicators) indicator.Properties[0].PropertyId++;
        proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.Indicator, commandClassSupportList);
      }
    }

    // Test: IR Repeater
    private static void IrRepeaterTest(string comPort, FrontendServicesProxy proxy) {
      // Sends learnt codes 3, 5, 6 out of 30 identifiers. It then replaces them with 4, 7, 8, and
      // finally sends six codes with the identifier count raised to 31.
      var data = new IrRepeaterSupportData { LogLevel = 0xA0 };
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { 0, data } };

      data.NumberOfIrCodeIdentifiersForLearning = 30;
      data.LearntIrCodes                        = new byte[] { 3, 5, 6 };
      data.Period                               = 1200;

      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.IrRepeater, commandClassSupportList);

      // Test overwrite learnt IR codes
      System.Threading.Thread.Sleep(2000);
      // A new array replaces the old one, so codes 3, 5 and 6 are no longer in the data for this
      // send.
      data.LearntIrCodes = new byte[] { 4, 7, 8 };
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.IrRepeater, commandClassSupportList);

      // Test if within bounds
      System.Threading.Thread.Sleep(2000);
      // The count and the code list are both changed before one send, so the emulator gets them
      // together.
      data.NumberOfIrCodeIdentifiersForLearning = 31;
      data.LearntIrCodes = new byte[] { 3, 4, 5, 6, 7, 8 };
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.IrRepeater, commandClassSupportList);
    }

    // Test: Manufacturer Specific
    private static void ManufacturerSpecificTest(string comPort, FrontendServicesProxy proxy) {
      // A single send with a two-byte manufacturer id, a three-byte serial number and UTF-8 data
      // format for both device-id fields.
      var data = new ManufacturerSpecificSupportData { LogLevel = 0x72 };
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { 0, data } };

      // Lock+DS5000BC
      data.ManufacturerId       = new byte[] { 0xEE, 0xDD };
      data.DeviceIdDataFormat1  = DeviceIdDataFormatNames.UTF8EncodingDataFormat;
      data.SerialNumber         = new byte[] { 0xAA, 0xBB, 0xCC };
      data.DeviceIdDataFormat2  = DeviceIdDataFormatNames.UTF8EncodingDataFormat;

      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.ManufacturerSpecific, commandClassSupportList);
    }

    // Test: Meter
    private static void MeterTest(string comPort, FrontendServicesProxy proxy, byte endpointId) {
      // The endpointId parameter becomes the dictionary key, so the caller picks the endpoint
      // instead of the fixed 0 used by most tests.
      var data = new MeterSupportData { LogLevel = 0x32 };
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { endpointId, data } };
      data.SimulateTime            = 0x00;
      data.SimulateConsuming       = 0x01;
      data.SimulateProducing       = 0x00;
      data.SimulationTickLengthSec = 1;
      data.SimulationTickLogSec    = 10;
      data.MeterType               = MeterTypeNames.Electric;
      data.DefaultScale            = ScaleNames.Electric_kWh;
      data.MeterResetSupported     = true;
      data.SupportedRateTypes      = RateTypeNames.RateType1 | RateTypeNames.RateType2;
      data.MeterValues.Add(new() {
        ScaleNumber = ScaleNames.Electric_kWh, SizeConsuming = 4, SizeProducing = 4,
        PrecisionConsuming = 3, PrecisionProducing = 3, ValueConsuming = 0.000,
        ValueProducing = 4.000, PreviousValueConsuming = 0.000,
        PreviousValueProducing = 0.000, DeltaTimeConsuming = 0, DeltaTimeProducing = 0,
      });
      // Electric V6
      if (data.MeterType == MeterTypeNames.Electric ||
              data.MeterType == MeterTypeNames.V6Electricity) {
        // MeterType is set to Electric above, so this branch always runs and adds the kVah, W and
        // Volt entries after the kWh entry.
        data.MeterValues.Add(new() {
          ScaleNumber = ScaleNames.Electric_kVah, SizeConsuming = 2, SizeProducing = 2,
          PrecisionConsuming = 0, PrecisionProducing = 0, ValueConsuming = 0.000,
          ValueProducing = 4.000, PreviousValueConsuming = 0.000,
          PreviousValueProducing = 0.000, DeltaTimeConsuming = 0, DeltaTimeProducing = 0,
        });
        data.MeterValues.Add(new() {
          ScaleNumber = ScaleNames.Electric_W, SizeConsuming = 4, SizeProducing = 4,
          PrecisionConsuming = 3, PrecisionProducing = 3, ValueConsuming = 0.000,
          ValueProducing = 4.000, PreviousValueConsuming = 0.000,
          PreviousValueProducing = 0.000, DeltaTimeConsuming = 0, DeltaTimeProducing = 0,
        });
        data.MeterValues.Add(new() {
          ScaleNumber = ScaleNames.Electric_Volt, SizeConsuming = 4, SizeProducing = 4,
          PrecisionConsuming = 0, PrecisionProducing = 0, ValueConsuming = 0.000,
          ValueProducing = 4.000, PreviousValueConsuming = 0.000,
          PreviousValueProducing = 0.000, DeltaTimeConsuming = 0, DeltaTimeProducing = 0,
        });
      }
      // Sub Meter V3
      if (data.MeterType == MeterTypeNames.Electric) {
        // This branch also runs because MeterType is Electric. It adds a fifth value, so
        // MeterValues.Count is 5 at the send below.
        data.MeterValues.Add(new() {
          ScaleNumber = ScaleNames.Electric_L1_Volt, SizeConsuming = 2, SizeProducing = 2,
          PrecisionConsuming = 1, PrecisionProducing = 1, ValueConsuming = 2.000,
          ValueProducing = 0.000, PreviousValueConsuming = 0.000,
          PreviousValueProducing = 0.000, DeltaTimeConsuming = 0, DeltaTimeProducing = 0,
        });
      }
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.Meter, commandClassSupportList);
      // The wait is 2 s per meter value. With the 5 values added above it is 1000 * 5 * 2 = 10000
      // ms.
      System.Threading.Thread.Sleep(1000 * data.MeterValues.Count * 2);

      // Water V6
      data.MeterType = MeterTypeNames.Water;
      // The same object is reused for water. Clear removes all five electric entries, so the
      // second send carries only the two water values.
      data.MeterValues.Clear();
      data.MeterValues.Add(new() {
        ScaleNumber = ScaleNames.Water_m3, SizeConsuming = 1, SizeProducing = 1,
        PrecisionConsuming = 0, PrecisionProducing = 0, ValueConsuming = 10.000,
        ValueProducing = 80.000, PreviousValueConsuming = 0.000,
        PreviousValueProducing = 0.000, DeltaTimeConsuming = 0, DeltaTimeProducing = 0,
      });
      data.MeterValues.Add(new() {
        ScaleNumber = ScaleNames.Water_Pulses, SizeConsuming = 2, SizeProducing = 2,
        PrecisionConsuming = 0, PrecisionProducing = 0, ValueConsuming = 353.15,
        ValueProducing = 2825.2, PreviousValueConsuming = 0.000,
        PreviousValueProducing = 0.000, DeltaTimeConsuming = 0, DeltaTimeProducing = 0,
      });
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.Meter, commandClassSupportList);
    }

    // Test: Mutli Channel
    private static void MultiChannelTest(string comPort, FrontendServicesProxy proxy) {
      // Sends a MultiChannelSupportData object with only its log level set, so all other fields
      // keep the values the constructor gives them.
      var data = new MultiChannelSupportData { LogLevel = 0x60 };
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { 0, data } };

      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.MultiChannel, commandClassSupportList);
    }

    // Test: Multilevel Switch
    private static void MultilevelSwitchTest(string comPort, FrontendServicesProxy proxy) {
      var data = new MultilevelSwitchSupportData { LogLevel = 0x26 };
      // Uses endpoint key 4 instead of 0. It sends a level change from 30 to 90 with duration 8.
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { 4, data } };

      // Lock+DS5000BC
      data.FactoryDefaultSetDuration   = 1;
      data.FactoryDefaultLevelDuration = 30;
      data.CurrentValuePrimary         = 30;
      data.TargetValuePrimary          = 90;
      data.Duration                    = 8;

      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.MultilevelSwitch, commandClassSupportList);
    }

    // Test: Notification
    private static void NotificationTest(string comPort, FrontendServicesProxy proxy) {
      // Sends the Access_Control type with three events. It then changes that type to one event
      // and adds Burglar, and finally sets Burglar to Idle, with 2 s between sends.
      var data = new NotificationSupportData { LogLevel = 0x71 };
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { 0, data } };

      // Lock+DS5000BC
      data.V1Alarm = true;
      data.AddNotificationType(NotificationTypeNames.Access_Control, NotificationStatusNames.Active, new List<byte> { 2, 5, 6 });

      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.Notification, commandClassSupportList);

      System.Threading.Thread.Sleep(2000);
      data.V1Alarm = false;
      data.UpdateNotification(NotificationTypeNames.Access_Control, NotificationStatusNames.Active, new List<byte> { 2 });
      data.AddNotificationType(NotificationTypeNames.Burglar, NotificationStatusNames.Active, new List<byte> { 2, 4 });

      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.Notification, commandClassSupportList);

      System.Threading.Thread.Sleep(2000);
      data.UpdateNotification(NotificationTypeNames.Burglar, NotificationStatusNames.Idle, new List<byte> { 2, 4 });

      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.Notification, commandClassSupportList);
    }

    // Test: Powerlevel
    private static void PowerlevelTest(string comPort, FrontendServicesProxy proxy) {
      // The first send sets power level 4 with timeout 3. The sleep of 4 s that follows is longer
      // than that timeout.
      var data = new PowerlevelSupportData { LogLevel = 0x73 };
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { 0, data } };

      // Lock+DS5000BC
      data.CurrentPowerlevel    = 4;
      data.Timeout              = 3;
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.Powerlevel, commandClassSupportList);

      // Delay
      System.Threading.Thread.Sleep(4000);
      // Level and timeout are reset to 0, and the test-frame fields are set for one send. The
      // simulated result is Failed with 8 of 10 frames acked.
      data.CurrentPowerlevel    = 0;
      data.Timeout              = 0;
      data.TestPowerlevel       = 6;
      data.TestNodeId           = 5;
      data.TestFramesToSend     = 10;
      data.TestFramesAcked      = 8;
      data.SimulatedTestResult  = PowerlevelTestNodeStatusNames.Failed;
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.Powerlevel, commandClassSupportList);
    }

    // Test: Simple AV Control
    private static void SimpleAvControlTest(string comPort, FrontendServicesProxy proxy) {
      // A fixed local value. It is 4, so of the four conditional lines below only the >= 4 branch
      // runs.
      var libWave = 4;

      var data = new SimpleAvControlSupportData { LogLevel = 0x94 };
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { 0, data } };

      // Lock+DS5000BC
      // c.f. Command Class AV Control Specification, Chapter 3.1
      data.AddSupportedAvCommands(new List<ushort> {
        0x0003 /*Stop*/, 0x0002 /*Pause*/, 0x0001 /*Play*/, 0x0004 /*Fast Forward*/, 0x0005 /*Fast Rewind*/,
        0x0013 /*Previous*/, 0x0014 /*Next*/, 0x0015 /*Recording*/
      });

      // These conditions are checked independently. With libWave 4, only command 0x01D1 is added,
      // giving nine supported commands at the first send.
      if (libWave == 1) data.AddSupportedAvCommand(0x016B /*Numeric Channel Selection*/);
      if (libWave == 2) data.AddSupportedAvCommand(0x0179 /*List Viewfinder*/);
      if (libWave == 3) data.AddSupportedAvCommand(0x017F /*Muting Volume Up*/);
      if (libWave >= 4) data.AddSupportedAvCommand(0x01D1 /*Power ON/OFF*/);

      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.SimpleAvControl, commandClassSupportList);

      // No sleep separates the first send from this removal and the second send, so the two
      // updates go out back to back.
      data.RemoveSupportedAvCommands(new List<ushort> {
        0x0013 /*Previous*/, 0x0014 /*Next*/, 0x0015 /*Recording*/
      });

      data.AddSupportedAvCommands(new List<ushort> {
        0x001B /*Sleep*/, 0x001C /*Add To Guide*/, 0x001D /*Teletext*/
      });

      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.SimpleAvControl, commandClassSupportList);
    }

    // Test: Sound Switch
    private static void SoundSwitchTest(string comPort, FrontendServicesProxy proxy) {
      // The first send uses five tones with default tone 2, playing tone 4 at volume 10.
      var data = new SoundSwitchSupportData { LogLevel = 0x79 };
      data.Tones = new List<SoundSwitchTone> {
        new (1, 5, "Tone 1"), new(2, 15, "Tone 2"),
        new (3, 1, "Tone 3"), new(4, 155, "Tone 4"), new(5, 1555, "Tone 5"),
      };
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { 0, data } };

      data.DefaultToneId  = 2;
      data.PlayingTone    = 4;
      data.PlayingVolume  = 10;
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.SoundSwitch, commandClassSupportList);

      System.Threading.Thread.Sleep(2000);
      // The list is replaced by the same five tones in a different order. PlayingTone changes from
      // 4 to 1, and DefaultToneId stays 2.
      data.Tones = new List<SoundSwitchTone> {
        new (2, 15, "Tone 2"), new(3, 1, "Tone 3"), new(1, 5, "Tone 1") ,
        new (4, 155, "Tone 4"), new(5, 1555, "Tone 5"),
      };
      data.PlayingTone = 1;
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.SoundSwitch, commandClassSupportList);
    }

    // Test: Thermostat Fan Mode
    private static void ThermostatFanModeTest(string comPort, FrontendServicesProxy proxy) {
      // Sends fan mode Auto with three supported modes, then AutoLow after 2 s. AutoLow is one of
      // the supported modes.
      var data = new ThermostatFanModeSupportData { LogLevel = 0x44 };
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { 0, data } };

      data.CurrentFanMode = ThermostatFanModes.Auto;
      data.FanModesSupportedList  = new List<ThermostatFanModes> {
        ThermostatFanModes.Auto, ThermostatFanModes.AutoLow, ThermostatFanModes.AutoHigh,  };
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.ThermostatFanMode, commandClassSupportList);

      System.Threading.Thread.Sleep(2000);
      data.CurrentFanMode = ThermostatFanModes.AutoLow;
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.ThermostatFanMode, commandClassSupportList);
    }

    // Test: Thermostat Fan State
    private static void ThermostatFanStateTest(string comPort, FrontendServicesProxy proxy) {
      // Sends fan state LowOn, then Off 1 s later, on the same object.
      var data = new ThermostatFanStateSupportData { LogLevel = 0x45 };
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { 0, data } };

      data.CurrentFanState = ThermostatFanStateNames.LowOn;
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.ThermostatFanState, commandClassSupportList);

      System.Threading.Thread.Sleep(1000);
      data.CurrentFanState = ThermostatFanStateNames.Off;
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.ThermostatFanState, commandClassSupportList);
    }

    // Test: Thermostat Mode
    private static void ThermostatModeTest(string comPort, FrontendServicesProxy proxy) {
      // Sends mode Auto with six supported modes. After 2 s it sends ManufacturerSpecific with
      // three bytes of manufacturer data.
      var data = new ThermostatModeSupportData { LogLevel = 0x40 };
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { 0, data } };

      data.ModesSupportedList = new List<ThermostatModes> {
        ThermostatModes.Off, ThermostatModes.Heat, ThermostatModes.Auto,
        ThermostatModes.AuxiliaryEmergencyHeat, ThermostatModes.AwayHeating, ThermostatModes.ManufacturerSpecific,  };

      data.CurrentMode = ThermostatModes.Auto;
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.ThermostatMode, commandClassSupportList);

      System.Threading.Thread.Sleep(2000);
      data.CurrentMode       = ThermostatModes.ManufacturerSpecific;
      // ManufacturerData is set in the same update that switches CurrentMode to
      // ManufacturerSpecific, so both go out together.
      data.ManufacturerData  = new List<byte> { 10, 11, 12 };
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.ThermostatMode, commandClassSupportList);
    }

    // Test: Thermostat Operating State
    private static void ThermostatOperatingStateTest(string comPort, FrontendServicesProxy proxy) {
      // Sends two state logs. After 3 s it changes one log's usage hours and adds six more logs,
      // so the second send has eight entries.
      var data = new ThermostatOperatingStateSupportData { LogLevel = 0x42 };
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { 0, data } };

      data.OperatingState  = ThermostatOperatingStateNames.HeatingIdle;
      data.OperatingStateLogs.Add(new () { OperatingState = ThermostatOperatingStateNames.HeatingIdle,
        UsageTodayHours  = 11 });
      data.OperatingStateLogs.Add(new () { OperatingState = ThermostatOperatingStateNames.CoolingSecondStageRunning,
        UsageTodayHours  = 12 });

      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.ThermostatOperatingState, commandClassSupportList);

      // Delay
      System.Threading.Thread.Sleep(3000);
      // Find returns null if no log has that state. The null check keeps the edit optional, while
      // the six Adds below still run either way.
      var operatingStateLog = data.OperatingStateLogs.Find(x => x.OperatingState == ThermostatOperatingStateNames.CoolingSecondStageRunning);
      if (operatingStateLog is not null) operatingStateLog.UsageTodayHours = 8;

      data.OperatingStateLogs.Add(new () { OperatingState = ThermostatOperatingStateNames.VentilatingLowSpeedRunning,
        UsageTodayHours = 16 });
      data.OperatingStateLogs.Add(new () { OperatingState = ThermostatOperatingStateNames.VentilatingHighSpeedRunning,
        UsageTodayHours = 17 });
      data.OperatingStateLogs.Add(new() { OperatingState = ThermostatOperatingStateNames.SecondStageHeatingIdle,
        UsageTodayHours = 18 });
      data.OperatingStateLogs.Add(new () { OperatingState = ThermostatOperatingStateNames.SecondStageCoolingIdle,
        UsageTodayHours = 19 });
      data.OperatingStateLogs.Add(new () { OperatingState = ThermostatOperatingStateNames.SecondStageAuxiliaryHeatRunning,
        UsageTodayHours = 20 });
      data.OperatingStateLogs.Add(new () { OperatingState = ThermostatOperatingStateNames.ThirdStageAuxiliaryHeatRunning,
        UsageTodayHours = 21 });

      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.ThermostatOperatingState, commandClassSupportList);
    }

    // Test: Thermostat Setback
    private static void ThermostatSetbackTest(string comPort, FrontendServicesProxy proxy) {
      // Sends a TemporaryOverride with state 10, then NoOverride with state 0 after 1 s.
      var data = new ThermostatSetbackSupportData { LogLevel = 0x47, };
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { 0, data } };

      data.SetbackType      = SetbackTypeNames.TemporaryOverride;
      data.SetbackState     = 10;
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.ThermostatSetback, commandClassSupportList);

      System.Threading.Thread.Sleep(1000);
      data.SetbackType        = SetbackTypeNames.NoOverride;
      data.SetbackState       = 0;
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.ThermostatSetback, commandClassSupportList);
    }

    // Test: Thermostat Setpoint
    private static void ThermostatSetpointTest(string comPort, FrontendServicesProxy proxy) {
      // A fixed local value. It is 3, so both the >= 2 branch and the >= 3 branch below run.
      var libWave = 3;

      var data = new ThermostatSetpointSupportData { LogLevel = 0x43 };
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { 0, data } };

      data.DynamicSizeCalculation  = true;
      // DynamicSizeCalculation is set before the first setpoint is added. The Heating setpoint is
      // always part of the first send.
      data.AddSetpoint(ThermostatSetpointTypes.Heating, 1, 1,
        ThermostatSetpointScales.Celcius, ThermostatSetpointScales.Celcius, 4, 4, 32.000, 999.9, 128.000);
      // With libWave 3, DryAir is added, so the first send carries two setpoints.
      if (libWave >= 2) {
        data.AddSetpoint(ThermostatSetpointTypes.DryAir, 2, 2,
          ThermostatSetpointScales.Celcius, ThermostatSetpointScales.Celcius, 2, 2, 9.9, 199.9, -2.000);
      }
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.ThermostatSetpoint, commandClassSupportList);

      System.Threading.Thread.Sleep(4000);
      // Also true with libWave 3. It adds a third setpoint to the same object, so the second send
      // carries all three.
      if (libWave >= 3) {
        data.AddSetpoint(ThermostatSetpointTypes.TemperatureRangeMin, 3, 3,
          ThermostatSetpointScales.Celcius, ThermostatSetpointScales.Celcius, 2, 2, 20.000, 99.9, -32.000);
      }
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.ThermostatSetpoint, commandClassSupportList);
    }

    // Test: User Code
    private static void UserCodeTest(string comPort, FrontendServicesProxy proxy) {
      // The first send has users 1 and 258. The second adds an admin code, supported keys, status
      // and keypad-mode lists, the Duress mode and user 358.
      var data = new UserCodeSupportData { LogLevel = 0x63 };
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { 0, data } };

      data.Users.Add(new((ushort)1, /*UserIdStatus.Enabled*/(UserCodeUserIdStatusV2)1, new byte[] { 48, 48, 49 }  ));   // '001'
      data.Users.Add(new((ushort)258, /*UserIdStatus.Enabled*/(UserCodeUserIdStatusV2)1, new byte[] { 50, 53, 56 }  ));  // '2 5 8'

      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.UserCode, commandClassSupportList);

      data.AdminCode                   = new byte[] { 65, 66, 67 }; // 'ABC'
      data.AdminCodeDeactivationSup    = false;
      // Concat makes a new array from the existing array and the ten added bytes. The existing
      // array must be non-null for this line to work.
      data.SupportedKeysList           = data.SupportedKeysList.Concat(new byte[] { 0x30, 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38, 0x39 }).ToArray();
      data.SupportedUserIdStatusListV2.Add((UserCodeSupportedUserIdStatusV2)1); // Enabled
      data.SupportedUserIdStatusListV2.Add((UserCodeSupportedUserIdStatusV2)2); // Disabled
      data.SupportedKeypadModesList.Add(UserCodeKeypadMode.Normal);
      data.SupportedKeypadModesList.Add(UserCodeKeypadMode.Duress);
      data.KeypadMode                  = UserCodeKeypadMode.Duress;
      // User 358 is added after the first send, so it appears only in the second update.
      data.Users.Add(new((ushort)358, /*UserIdStatus.Enabled*/(UserCodeUserIdStatusV2)1, new byte[] { 51, 53, 56 }   )); // '3 5 8'
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.UserCode, commandClassSupportList);
    }

    // Test: Version
    private static void VersionTest(string comPort, FrontendServicesProxy proxy) {
      // A single send with two firmware version entries and a three-byte SDK version.
      var data = new VersionSupportData { LogLevel = 0x86 };
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { 0, data } };

      // Lock+DS5000BC
      data.CapVersion                  = 0x00;
      data.FirmwareVersions            = new List<TargetFirmwareVersion> { new (5, 7), new (0x55, 0x77) };
      data.SDKVersion                  = new byte[] { 8, 1, 2 };

      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.Version, commandClassSupportList);
    }

    // Test: Wakeup
    private static void WakeUpTest(string comPort, FrontendServicesProxy proxy) {
      // Sends a 9 s wake-up interval with a default of 20. After 12 s it sends an interval of 6 s
      // on the same object.
      var data = new WakeUpSupportData { LogLevel = 0x84 };
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { 0, data } };

      // Shut down, start wake up timer with 9 seconds
      data.TriggerWakeUpNotification      = false;
      data.SimulateWakeUp                 = true;
      data.WakeUpDestinationNodeId        = 1;
      data.WakeUpInterval                 = 9;
      data.DefaultWakeUpInterval          = 20;
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.WakeUp, commandClassSupportList);

      // Delay
      System.Threading.Thread.Sleep(12000);

      // Restart, set wake up interval to 6 seconds, end wake up timer limav
      data.TriggerWakeUpNotification      = false;
      // SimulateWakeUp and the destination node keep the values from the first send, because only
      // these two fields are changed.
      data.WakeUpInterval                 = 6;
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.WakeUp, commandClassSupportList);
    }

    // Test: Window Covering
    private static void WindowCoveringTest(string comPort, FrontendServicesProxy proxy) {
      // Sends four parameters, then adds two and sends six. It then runs ShutterRotation out and
      // back, and finally moves ShutterRotation and VanePositionSlat together.
      var data = new WindowCoveringSupportData { LogLevel = 0x6A };
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { 0, data } };

      // Lock+DS5000BC
      data.FactoryDefaultSetDuration   = 2;
      data.FactoryDefaultLevelDuration = 24;
      data.AddParameter(WindowCoveringParameterNames.OutboundLeftPosition, 0x00);
      data.AddParameter(WindowCoveringParameterNames.ShutterRotation, 0x00);
      data.AddParameter(WindowCoveringParameterNames.VanePositionTilt, 0x00);
      data.AddParameter(WindowCoveringParameterNames.VanePositionSlat, 0x00);



      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.WindowCovering, commandClassSupportList);

      // These are added to the same object after the first send, so the second send carries six
      // parameters.
      data.AddParameter(WindowCoveringParameterNames.OutboundRightTilt90TorusPosition, 0x00);
      data.AddParameter(WindowCoveringParameterNames.OutboundBlindLiftPosition, 0x00);



      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.WindowCovering, commandClassSupportList);

      // Delay
      System.Threading.Thread.Sleep(2000);
      var param = data.Parameters.Find(x => x.ParamId == WindowCoveringParameterNames.ShutterRotation);
      if (param is not null) {
        param.TargetValueB = 99;
        param.DurationTransitionHex = 5;
        proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.WindowCovering, commandClassSupportList);

        // Waits for the transition length plus 2 s: (5 + 2) * 1000 = 7000 ms. Only after that wait
        // is the current value set to the target, 99.
        System.Threading.Thread.Sleep((param.DurationTransitionHex + 2) * 1000);
        param.CurrentValueB = 99;
        param.TargetValueB = 0;
        param.DurationTransitionHex = 3;
        proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.WindowCovering, commandClassSupportList);

        // Uses the duration just set to 3: (3 + 2) * 1000 = 5000 ms. The current value is then set
        // back to 0, but no send follows this change.
        System.Threading.Thread.Sleep((param.DurationTransitionHex + 2) * 1000);
        param.CurrentValueB = 0;
      }

      // The same parameter is looked up again. Its CurrentValueB is 0 after the block above, so
      // the next send starts a move from 0 toward 99.
      param = data.Parameters.Find(x => x.ParamId == WindowCoveringParameterNames.ShutterRotation);
      var paramTilt = data.Parameters.Find(x => x.ParamId == WindowCoveringParameterNames.VanePositionSlat);
      if (param is not null && paramTilt is not null) {
        param.TargetValueB  = 99;
        param.DurationTransitionHex = 5;
        paramTilt.TargetValueB  = 99;
        paramTilt.DurationTransitionHex = 3;
        proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.WindowCovering, commandClassSupportList);

        // The wait is based on the longer of the two durations, param's 5 s, so (5 + 2) * 1000 =
        // 7000 ms also covers paramTilt's 3 s. The final current values are set without another
        // send.
        System.Threading.Thread.Sleep((param.DurationTransitionHex + 2) * 1000);
        param.CurrentValueB = 99;
        paramTilt.CurrentValueB = 99;
      }
    }

    // Test: Z-Wave+ Info
    private static void ZWavePlusInfoTest(string comPort, FrontendServicesProxy proxy) {
      // Two separate objects, each in its own dictionary, keyed 0 and 1. Each EmulatedDeviceUpdate
      // call below therefore carries one endpoint.
      var data0 = new ZWavePlusInfoSupportData { LogLevel = 0x5E };
      var commandClassSupportList = new Dictionary<byte, CommandClassSupportData> { { 0, data0 } };

      var data1 = new ZWavePlusInfoSupportData { LogLevel = 0x5F };
      var commandClassSupportList2 = new Dictionary<byte, CommandClassSupportData> { { 1, data1 } };

      // USER_ICON_TYPE
      data0.UserIconType[1] = 1;
      // UserIconType is indexed directly, so it must already exist with at least two elements. The
      // two endpoints get the values 1 and 3.
      data1.UserIconType[1] = 3;
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.ZWavePlusInfo, commandClassSupportList);
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.ZWavePlusInfo, commandClassSupportList2);

      // Delay
      System.Threading.Thread.Sleep(1000);

      // USER_ICON_TYPE
      data0.UserIconType[1] = 3;
      // The two values are swapped compared with the first pair of sends. The same two
      // dictionaries are sent again, since they still refer to data0 and data1.
      data1.UserIconType[1] = 1;
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.ZWavePlusInfo, commandClassSupportList);
      proxy.EmulatedDeviceUpdate(comPort, (byte)CommandClassId.ZWavePlusInfo, commandClassSupportList2);
    }

    public static void UpdateSupportDataTest(string comPort, FrontendServicesProxy proxy) {
      // CommandClassSupportUtils.LogLevel is static, so this setting holds for everything that
      // reads it afterwards, not only for the test that runs next.
      CommandClassSupportUtils.LogLevel = 1;

      // Work in Progress
      ZWavePlusInfoTest(comPort, proxy);
    }
  }
}
