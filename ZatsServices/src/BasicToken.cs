using System;
using ZWave;
using ZWave.BasicApplication;
using ZWave.BasicApplication.Operations;
using System.Xml.Serialization;

namespace Zats.Services

{
	/// <summary>
	/// This class holds the tokens for the basic operations. The parts called Void, ExpectZW, RequestData, ResponseData, 
	/// ExpectData, SendData, ExpectSmartStartAdd, ListenData, ListenControllerUpdate, RequestNodeNeighborUpdate, RequestNodeInfo, RequestNetworkUpdate, 
	/// ExpectControllerUpdate, AddNode, Includenode, RemoveNode, and SetLearnMode each return a different Basic Result. 
	/// </summary>
	public class BasicToken
	{
		/// <summary>
		/// Constructor of BasicToken.
		/// </summary>
		public BasicToken()
		{
		}
		/// <summary>
		/// This is the token whose result carries no data. The return type is of the class Void in BasicResult.
		/// </summary>
		public abstract class Void : _ActionToken
		{
			public abstract BasicResult.Void WaitCompletedSignal();
		}
		/// <summary>
		/// This token expects a zWave return. The return type is of the class ExpectZW in BasicResult.
		/// </summary>
		public abstract class ExpectZW : _ActionToken
		{
			public abstract BasicResult.ExpectZW WaitCompletedSignal();
			/// <summary>
			/// Lets a caller check whether the operation is still running without blocking on
			/// WaitCompletedSignal.
			/// </summary>
			public abstract bool IsStateActive
			{
				get;
			}
		}
		/// <summary>
		/// This is the token that Requests the data to come back. The return type is of the class RequestData in BasicActionResult.
		/// </summary>
		public class RequestData : _ActionToken
		{
			/// <summary>
			/// Holds the given action token; the result is only read when WaitCompletedSignal is
			/// called, which blocks until the operation ends.
			/// </summary>
			public RequestData(ActionToken token) : base (token)
			{
			}
			
			public BasicResult.RequestData WaitCompletedSignal()
			{
				// The cast to RequestDataResult assumes the wrapped token was started by a
				// request-data operation; any other result type makes this cast throw
				// InvalidCastException.
				return new BasicActionResult.RequestData((ZWave.BasicApplication.Operations.RequestDataResult)((ZWave.CustomToken)Token).WaitCompletedSignal());
			}
		}
		/// <summary>
		/// This is the token that Responds with data. The return type is of the class Void in BasicActionResult.
		/// </summary>
		public class ResponseData : _ActionToken
		{
			public ResponseData(ActionToken token) : base (token)
			{
			}
			
			public BasicResult.Void WaitCompletedSignal()
			{
				// No cast of the operation result is done here, so any completed custom token is
				// accepted and only its completion is reported.
				return new BasicActionResult.Void(((ZWave.CustomToken)Token).WaitCompletedSignal());
			}
		}
		/// <summary>
		/// This is the token that Expects data. The return type is of the class ExpectData in BasicResult.
		/// </summary>
		public abstract class ExpectData : _ActionToken
		{
			public abstract BasicResult.ExpectData WaitCompletedSignal();
		}
		/// <summary>
		/// This is the token that Listens for Data. The return type is of the class ListenData in BasicResult.
		/// </summary>
		public abstract class ListenData : _ActionToken
		{
			public abstract BasicResult.ListenData WaitCompletedSignal();
		}
		/// <summary>
		/// This is the token that Listens for a Controller Update. The return type is of the class ListenControllerUpdate in BasicResult.
		/// </summary>
		public abstract class ListenControllerUpdate : _ActionToken
		{
			public abstract BasicResult.ListenControllerUpdate WaitCompletedSignal();
		}
		/// <summary>
		/// This is the token that Expects a Controller Update. The return type is of the class ExpectControllerUpdate in BasicResult.
		/// </summary>
		public class ExpectControllerUpdate : _ActionToken
		{
			public ExpectControllerUpdate(ActionToken token) : base (token)
			{
			}
			
			public BasicResult.ExpectControllerUpdate WaitCompletedSignal()
			{
				// Unlike its siblings this wraps the result in BasicResult.ExpectControllerUpdate
				// directly rather than a BasicActionResult type, so callers get the base result
				// class.
				return new BasicResult.ExpectControllerUpdate((ZWave.BasicApplication.Operations.ApplicationControllerUpdateResult)((ZWave.CustomToken)Token).WaitCompletedSignal());
			}
		}
		/// <summary>
		/// This is the token that Adds a Node. The return type is of the class AddNode in BasicResult.
		/// </summary>
		public abstract class AddNode : _ActionToken
		{
			public abstract BasicResult.AddNode WaitCompletedSignal();
			/// <summary>
			/// Lets a caller poll whether node addition is still running before deciding to wait or
			/// stop it.
			/// </summary>
			public abstract bool IsStateActive
			{
				get;
			}
		}
		/// <summary>
		/// This is the token that Includes a Node. The return type is of the class IncludeNode in BasicResult.
		/// </summary>
		public abstract class Includenode : _ActionToken
		{
			public abstract BasicResult.IncludeNode WaitCompletedSignal();
			public abstract bool IsStateActive
			{
				get;
			}
		}
		/// <summary>
		/// This is the token that Removes a Node. The return type is of the class RemoveNode in BasicResult.
		/// </summary>
		public abstract class RemoveNode : _ActionToken
		{
			public abstract BasicResult.RemoveNode WaitCompletedSignal();
			/// <summary>
			/// Lets a caller poll whether node removal is still running before deciding to wait or
			/// stop it.
			/// </summary>
			public abstract bool IsStateActive
			{
				get;
			}
		}
		/// <summary>
		/// This is the token that sets the Controller's Learn Mode. The return type is of the class SetLearnMode in BasicResult.
		/// </summary>
		public abstract class SetLearnMode : _ActionToken
		{
			public abstract BasicResult.SetLearnMode WaitCompletedSignal();
		}
		/// <summary>
		/// This is the token that sends the data. The return type is of the class SendData in BasicActionResult.
		/// </summary>
		public class SendData : _ActionToken
		{
			public SendData(ActionToken token) : base (token)
			{
			}
			
			public BasicResult.SendData WaitCompletedSignal()
			{
				// The cast assumes the token came from a send-data operation; a different result
				// type throws InvalidCastException here rather than returning a failed result.
				return new BasicActionResult.SendData((ZWave.BasicApplication.Operations.SendDataResult)((ZWave.CustomToken)Token).WaitCompletedSignal());
			}
		}
		/// <summary>
		/// This is the token that Requests a Node's Neighbor Update. The return type is of the class RequestNodeNeighborUpdate in BasicActionResult.
		/// </summary>
		public class RequestNodeNeighborUpdate : _ActionToken
		{
			public RequestNodeNeighborUpdate(ActionToken token) : base (token)
			{
			}
			
			public BasicResult.RequestNodeNeighborUpdate WaitCompletedSignal()
			{
				// The cast assumes a neighbor-update operation; waiting on a token from another
				// operation throws InvalidCastException.
				return new BasicActionResult.RequestNodeNeighborUpdate((ZWave.BasicApplication.Operations.RequestNodeNeighborUpdateResult)((ZWave.CustomToken)Token).WaitCompletedSignal());
			}
		}
		/// <summary>
		/// This is the token that Requests a Node's Info. The return type is of the class RequestNodeInfo in BasicActionResult.
		/// </summary>
		public class RequestNodeInfo : _ActionToken
		{
			public RequestNodeInfo(ActionToken token) : base (token)
			{
			}
			
			public BasicResult.RequestNodeInfo WaitCompletedSignal()
			{
				// The cast assumes a node-info request; a token for another operation throws
				// InvalidCastException.
				return new BasicActionResult.RequestNodeInfo((ZWave.BasicApplication.Operations.RequestNodeInfoResult)((ZWave.CustomToken)Token).WaitCompletedSignal());
			}
		}
		/// <summary>
		/// This is the token that Requests a Network Update. The return type is of the class RequestNetworkUpdate in BasicActionResult.
		/// </summary>
		public class RequestNetworkUpdate : _ActionToken
		{
			public RequestNetworkUpdate(ActionToken token) : base (token)
			{
			}
			
			public BasicResult.RequestNetworkUpdate WaitCompletedSignal()
			{
				// The cast assumes a network-update request; a token for another operation throws
				// InvalidCastException.
				return new BasicActionResult.RequestNetworkUpdate((ZWave.BasicApplication.Operations.RequestNetworkUpdateResult)((ZWave.CustomToken)Token).WaitCompletedSignal());
			}
		}
		/// <summary>
		/// This is the token that Expects a Smart Start add. The return type is of the class ExpectSmartStartAdd in BasicResult.
		/// </summary>
		public abstract class ExpectSmartStartAdd : _ActionToken
		{
			public abstract BasicResult.ExpectSmartStartAdd WaitCompletedSignal();
		}
	}
}
