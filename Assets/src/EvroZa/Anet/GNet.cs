using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

namespace EvroZa.Anet
{
	// The game's one TCP connection to its server: each packet is a UTF-8 line ending in "\n" (GPacket).
	// Connect returns at once; a background thread connects and then reads, raising OnRecievedPacket for each
	// line it reads, and OnConnectError once when the connect fails or the line drops (never after Close()).
	// Both events run on that thread: handlers only enqueue, the scenes' Update drain their queues.
	// Packets read, or a connect error raised, while no handler is hooked (they may come before the scene
	// hooks its own) are held and handed to the first handler hooked.
	public class GNet
	{
		public delegate void PacketReceivedHandler(GNet gnet, GPacket packet, object context);
		public delegate void ConnectErrorEventHandler(object sender, ANetEventArgs e);

		public event PacketReceivedHandler OnRecievedPacket
		{
			add
			{
				// The same lock as RaisePacket, so no packet read meanwhile can overtake the held
				// ones; they reach this handler first, in order.
				lock (held)
				{
					received += value;
					while (held.Count > 0)
						Deliver(value, held.Dequeue());
				}
			}
			remove
			{
				lock (held)
					received -= value;
			}
		}
		public event ConnectErrorEventHandler OnConnectError
		{
			add
			{
				lock (held)
				{
					connectError += value;
					if (heldError != null)
						DeliverError(value, heldError);
					// The held error goes to this one handler only; handlers hooked later never
					// see it.
					heldError = null;
				}
			}
			remove
			{
				lock (held)
					connectError -= value;
			}
		}

		private PacketReceivedHandler received;
		private readonly Queue<GPacket> held = new Queue<GPacket>();
		private ConnectErrorEventHandler connectError;
		private ANetEventArgs heldError;
		private readonly TcpClient client = new TcpClient();
		private readonly object sendLock = new object();
		private List<byte[]> pending = new List<byte[]>(); // lines sent while connecting; null once connected or failed
		private NetworkStream stream;                      // set while the line is up
		private Thread reader;
		private volatile bool closed;
		/// <summary>
		/// Set to 1 by the first RaiseConnectError; every later call returns without raising.
		/// </summary>
		private int errorRaised;

		// The socket's client; Client.Connected tells whether the line is up.
		public TcpClient Client
		{
			get { return client; }
		}

		public void Connect(string host, int port)
		{
			// One GNet connects once; reconnecting needs a new GNet.
			if (reader != null)
				throw new InvalidOperationException("GNet.Connect: this connection was already started");
			reader = new Thread(() => Run(host, port));
			reader.IsBackground = true;
			reader.Name = "GNet " + host + ":" + port;
			reader.Start();
		}

		// Writes one line; while connecting the line waits and goes out once connected; after a failure or Close() it is dropped.
		public void Send(GPacket packet)
		{
			if (packet == null)
				return;
			byte[] bytes = Encoding.UTF8.GetBytes(packet.ToLine() + "\n");
			lock (sendLock)
			{
				if (closed)
					return;
				if (stream == null)
				{
					if (pending != null)
						pending.Add(bytes);
					return;
				}
				try
				{
					stream.Write(bytes, 0, bytes.Length);
				}
				catch (Exception)
				{
					// The reader sees the closed socket and reports the drop.
					stream = null;
					client.Close();
				}
			}
		}

		// Ends the connection without raising OnConnectError; false when it was already closed.
		public bool Close()
		{
			lock (sendLock)
			{
				if (closed)
					return false;
				closed = true;
				pending = null;
				stream = null;
			}
			client.Close();
			return true;
		}

		private void Run(string host, int port)
		{
			try
			{
				client.Connect(host, port);
			}
			catch (Exception e)
			{
				lock (sendLock)
					pending = null;
				RaiseConnectError("Cannot connect to " + host + ":" + port + ": " + e.Message, e);
				return;
			}

			NetworkStream s;
			lock (sendLock)
			{
				// Close() came during the connect: the socket is closed and nothing is raised.
				if (closed)
				{
					client.Close();
					return;
				}
				s = client.GetStream();
				stream = s;
				try
				{
					// Written under sendLock, so a Send arriving now waits and its line follows
					// the queued ones.
					foreach (byte[] bytes in pending)
						s.Write(bytes, 0, bytes.Length);
				}
				catch (Exception)
				{
					// The socket is closed; the read below then fails and the drop is reported as
					// a lost connection.
					stream = null;
					client.Close();
				}
				pending = null;
			}

			Exception error = null;
			try
			{
				StreamReader lines = new StreamReader(s, new UTF8Encoding(false));
				string line;
				while ((line = lines.ReadLine()) != null)
				{
					GPacket packet = GPacket.Parse(line);
					// An unparsable line is logged and skipped; the connection stays up.
					if (packet == null)
					{
						Debug.LogError("GNet: not a packet: " + line);
						continue;
					}
					// Once Close() is called, no further packet is raised.
					if (closed)
						return;
					RaisePacket(packet);
				}
			}
			catch (Exception e)
			{
				error = e;
			}
			lock (sendLock)
				stream = null;
			client.Close();
			// Also reached when the server ends the line cleanly (ReadLine returns null); error is
			// then null.
			RaiseConnectError("Connection to " + host + ":" + port + " lost" + (error != null ? ": " + error.Message : ""), error);
		}

		private void RaisePacket(GPacket packet)
		{
			lock (held)
			{
				if (received == null)
					held.Enqueue(packet);
				else
					Deliver(received, packet);
			}
		}

		private void Deliver(PacketReceivedHandler handler, GPacket packet)
		{
			try
			{
				handler(this, packet, null);
			}
			catch (Exception e)
			{
				// A throwing handler is only logged, so the reader thread keeps reading.
				Debug.LogError("GNet: a handler of " + packet.CommandType + " failed: " + e);
			}
		}

		private void RaiseConnectError(string message, Exception error)
		{
			if (closed || Interlocked.Exchange(ref errorRaised, 1) != 0)
				return;
			ANetEventArgs e = new ANetEventArgs(message, error);
			lock (held)
			{
				if (connectError == null)
					heldError = e;
				else
					DeliverError(connectError, e);
			}
		}

		private void DeliverError(ConnectErrorEventHandler handler, ANetEventArgs e)
		{
			try
			{
				handler(this, e);
			}
			catch (Exception ex)
			{
				Debug.LogError("GNet: a connect error handler failed: " + ex);
			}
		}
	}
}
