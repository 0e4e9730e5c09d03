using System;
using System.Threading.Tasks;
using ZWave;
using ZWave.BasicApplication;
using ZWave.BasicApplication.Enums;
using ZWave.BasicApplication.Operations;
using ZWave.Channels.Zniffer;
using ZWave.Channels.Zniffer.Enums;
using ZWave.CommandClasses;
using ZWave.CommandInterface;
using ZWave.Configuration;
using ZWave.Devices;
using ZWave.Enums;
using ZWave.Layers;
using ZWave.Layers.Application;
using ZWave.Layers.Protocol;
using ZWave.Net;
using ZWave.Node;
using ZWave.Parameters;
using ZWave.Security;
using ZWave.Serial;
using ZWave.Utils;
using ZWaveXml;
using Task = System.Threading.Tasks.Task;

namespace Zats.Services
{
	/// <summary>
	/// Generic callback on receiving a command.
	/// This callback is used for some Command Classes.
	/// </summary>
	/// <param name="command">The command.</param>
	/// <param name="dstNode">The DST node.</param>
	/// <param name="srcNode">The SRC node.</param>
	public delegate void CommandCallback(byte[] command, NodeTag dstNode, NodeTag srcNode);

	/// <summary>
	/// Values are set explicitly and declared out of numeric order, so reordering members changes
	/// no code.
	/// </summary>
	public enum ControllerUpdateStatuses
	{
		/// <summary>
		/// Node info frame received with node included during smart start.
		/// (7-th option in ZWAVE_CONTROLLER_CHANGE_CONTROLLER_STATUSType)
		/// </summary>
		NodeInfoIncludedReceived = 134,

		/// <summary>
		/// Node info frame received during SmartStart during an add node process (7-th option of  Add Node process)
		/// </summary>
		NodeInfoSmartStartReceived = 133,

		/// <summary>
		/// Node info Long Range frame received during SmartStart during an add node process (7-th option of  Add Node process)
		/// </summary>
		NodeInfoSmartStartReceivedLR = 135,

		/// <summary>
		/// Node2 ID at the route destination for this NWI has been updated in  the controller
		/// </summary>
		NodeInfoReceived = 132,

		/// <summary>
		/// Node info frame received ok - return value only in callback function. (this is  transparent to the application layer)
		/// </summary>
		NodeInfoReqDone = 130,

		/// <summary>
		/// Node info frame not received - return value only in callback function. (this is transparent to the application layer)
		/// </summary>
		NodeInfoReqFailed = 129,

		/// <summary>
		/// Routing info has been sent to a node and the controller is waiting for  RoutingInfoICRespons. The application may make no API calls until a result  status has been received in the registered callback handler.
		/// </summary>
		RoutingPending = 128,

		/// <summary>
		/// New ID has been assigned to a node
		/// </summary>
		NewIdAssigned = 64,

		/// <summary>
		/// When controller is primary controller, this value do not indicate delete  done, only when controller is inclusion or exclusion controller it indicate delete  done.
		/// </summary>
		DeleteDone = 32,

		/// <summary>
		/// SUC id assign send to a new SUC/SIS
		/// </summary>
		SucId = 16
	}

	/// <summary>
	/// Represents modes to initiate/terminate a controller change scenario.
	/// </summary>
	public enum ControllerChangeModes
	{
		/// <summary>
		/// Starts the process of including/excluding a controller.
		/// The actual process depends on pPrimary controller's state.
		/// Please refer Z-Wave Interface Specification for the details.
		/// </summary>
		Start = 0x82,

		/// <summary>
		/// Exits the controller including/excluding process.
		/// The mode is equal to ZW_SET_LEARN_MODE_DISABLE.
		/// </summary>
		Stop = 0x05,

		/// <summary>
		/// The inclusion failed.
		/// The mode is equal to ZW_SET_LEARN_MODE_DONE.
		/// </summary>
		StopFailed = 0x06
	}

	/// <summary>
	/// Lists possible return values of controller capabilities.
	/// These values are used to make bit mask.
	/// </summary>
	public enum ControllerCapabilities : byte
	{
		/// <summary>
		/// These are single-bit values meant to be combined, e.g. IS_REAL_PRIMARY | IS_SUC = 0x18.
		/// Without [Flags], ToString on such a combination prints 24 rather than names.
		/// </summary>
		IS_SECONDARY = 0x01,
		ON_OTHER_NETWORK = 0x02,
		NODEID_SERVER_PRESENT = 0x04,
		IS_REAL_PRIMARY = 0x08,
		IS_SUC = 0x10
	}

	/// <summary>
	/// These are consecutive codes 0x00 to 0x02, and AssignComplete is also the value of an unset
	/// field.
	/// </summary>
	public enum AssignStatuses
	{
		/// <summary>
		/// Assign return route or priority route finished.
		/// </summary>
		AssignComplete = 0x00,

		/// <summary>
		/// Assign return route done.
		/// </summary>
		AssignNodeIdDone = 0x01,

		/// <summary>
		/// Assign return route range information updated
		/// </summary>
		AssignRangeInfoUpdate = 0x02
	}

	/// <summary>
	/// None is 0, so an unset status reads as the invalid state and never as a success.
	/// </summary>
	public enum AddRemoveNodeStatuses
	{
		/// <summary>
		/// Invalid state
		/// </summary>
		None = 0,

		/// <summary>
		/// Add succeeded
		/// </summary>
		Added = 1,

		/// <summary>
		/// Replication succeeded
		/// </summary>
		Replicated = 2,

		/// <summary>
		/// Replace succeeded
		/// </summary>
		Replaced = 3
	}

	/// <summary>
	/// Status code returned by device reset callback.
	/// </summary>
	public delegate void DeviceResetCallback(CommandClassSupport commandClassSupport);

	/// <summary>
	/// Status code returned by device restart callback.
	/// </summary>
	public delegate void DeviceRestartCallback(CommandClassSupport commandClassSupport);

	/// <summary>
	/// Status code returned by device sleep callback
	/// </summary>
	public delegate void DeviceSleepCallback(CommandClassSupport commandClassSupport, int timeout);

	/// <summary>
	/// General status used to cancel a pending operation (Inclusion, Neighbor Scan...)
	/// </summary>
	public delegate void CancelPendingOperationDelegate();

	/// <summary>
	/// It has the same signature as DeviceResetCallback and DeviceRestartCallback but is a distinct
	/// delegate type, so an instance of one cannot be assigned to another without wrapping.
	/// </summary>
	public delegate void DeviceDataUpdateCallback(CommandClassSupport commandClassSupport);

	/// <summary>
	/// With no explicit values, OK through Open are 0 to 4 in declaration order, so inserting a
	/// member shifts the later ones.
	/// </summary>
	public enum DialogResult
	{
		OK,
		Cancel,
		Yes,
		No,
		Open
	}
}
