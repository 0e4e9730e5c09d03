using System;
using ZWave;
using ZWave.TextApplication;
using ZWave.TextApplication.Operations;

namespace Zats.Services
{
	/// <summary>
	/// This class sets the return types for DebugResult if something is Received or if the result carries no data.
	/// </summary>
	public class DebugToken
	{
		/// <summary>
		/// This is the constructor to this class.
		/// </summary>
		public DebugToken()
		{
		}
		/// <summary>
		/// This class is the Received portion of returning DebugResult. It returns the received text.
		/// </summary>
		public class Receive : _ActionToken
		{
			public Receive(ActionToken token) : base (token)
			{
			}
			/// <summary>
			/// This is the method that sets the return type to DebugResult and is completed.
			/// </summary>
			/// <returns>(DebugResult.Receive)</returns>
			public DebugResult.Receive WaitCompletedSignal()
			{
				
				// Blocks until the text operation completes; the cast throws InvalidCastException
				// if the token did not produce a ReceiveResult.
				ReceiveResult op = (ZWave.TextApplication.Operations.ReceiveResult)((ZWave.CustomToken)Token).WaitCompletedSignal();
				// Only the text is copied; ReceivedData stays unset because its setter is
				// protected.
				return new DebugResult.Receive() {ReceivedText = op.ReceivedText};
			}
		}
		/// <summary>
		/// Result type for text operations where the caller needs only completion, not the received
		/// text.
		/// </summary>
		public class Void : _ActionToken
		{
			public Void(ActionToken token) : base (token)
			{
			}
			/// <summary>
			/// This is the method that sets the return type to DebugResult and is completed while Voiding it.
			/// </summary>
			/// <returns>(DebugResult.Void)</returns>
			public DebugResult.Void WaitCompletedSignal()
			{
				// The cast still requires a ReceiveResult even though the received text is
				// discarded.
				ReceiveResult op = (ZWave.TextApplication.Operations.ReceiveResult)((ZWave.CustomToken)Token).WaitCompletedSignal();
				return new DebugResult.Void();
			}
		}
	}
}
