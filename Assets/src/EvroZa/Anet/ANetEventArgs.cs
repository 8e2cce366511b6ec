using System;

namespace EvroZa.Anet
{
	// What GNet.OnConnectError reports: a connect that failed or a line that dropped.
	public class ANetEventArgs : EventArgs
	{
		public string Message { get; private set; }
		public Exception Error { get; private set; }

		/// <summary>
		/// Error is null when the server ended the line without a failure.
		/// </summary>
		public ANetEventArgs(string message, Exception error)
		{
			Message = message;
			Error = error;
		}
	}
}
