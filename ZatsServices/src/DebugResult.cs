using System;
using System.Xml.Serialization;

namespace Zats.Services
{
	/// <summary>
	/// This class sets the three different return types for the Token that is completed.
	/// </summary>
	public class DebugResult
	{

		/// <summary>
		/// The constructor for this class.
		/// </summary>
		public DebugResult()
		{
		}
		/// <summary>
		/// This is the class that gets Requests.
		/// </summary>
		public class Request : _ActionResult
		{
			/// <summary>
			/// This is the property for returning Received Text.
			/// </summary>
			public string ReceivedText {get; protected set;}
			/// <summary>
			/// This is the property for returning Received Data.
			/// </summary>
			public byte[] ReceivedData {get; protected set;}
		}
		/// <summary>
		/// This is the class that gets Received data.
		/// </summary>
		public class Receive : _ActionResult
		{
			/// <summary>
			/// This is the property for returning Received Text.
			/// </summary>
			public string ReceivedText {get; set;}
			/// <summary>
			/// This is the property for returning Received Data.
			/// </summary>
			public byte[] ReceivedData {get; protected set;}
		}
		/// <summary>
		/// This is the result that carries no data.
		/// </summary>
		public class Void : _ActionResult
		{

		}
	}
}
