/*
 * Listens on a UDP port for datagrams and shows the MAC address of any valid magic packet in a
 * message box. Listen binds the socket and starts one asynchronous receive, and OnReceive starts
 * the next after each one. Dispose ends this loop by clearing the shared socket field, which the
 * callback checks.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;

namespace WOL
{
	public class WolReceiver : IDisposable
	{
		/// <summary>
		/// One buffer serves every receive, and a datagram is checked only when it fills all 102
		/// bytes.
		/// </summary>
		byte[] buff = new byte[ 102 ];
		private Socket receiveSocket;

		public WolReceiver()
		{
		}

		#region IDisposable Members

		public void Dispose()
		{
			if ( receiveSocket != null )
			{
				Socket s = receiveSocket;
				// Clearing the field before closing makes a pending callback see null and stop,
				// rather than starting another receive on a closed socket.
				receiveSocket = null;
				s.Close();
			}
		}

		#endregion

		public void Listen( int portNumber )
		{
			try
			{
				receiveSocket = new Socket( AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp );
				IPEndPoint listenOn = new IPEndPoint( IPAddress.Any, portNumber );
				receiveSocket.Bind( listenOn );
				receiveSocket.BeginReceive( buff, 0, 102, SocketFlags.None, OnReceive, null );
			}
			catch( Exception e )
			{
				throw e;
			}
		}

		private void OnReceive( IAsyncResult ar )
		{
			Socket s = receiveSocket;
			if ( s != null )
			{
				// An oversized datagram or a socket error throws here; listening goes on.
				int rec = 0;
				try
				{
					rec = s.EndReceive( ar );
				}
				catch( SocketException )
				{
				}
				catch( ObjectDisposedException )
				{
				}
				string mac;
				if ( rec == 102 && WolUtilities.IsMagicPacket( buff, out mac ) )
				{
					MessageBox.Show( null, 
						string.Format( "Magic Packet Received for MAC address:{0}.", mac )
						, "WOL - Magic Packet Sender" );
				}

				// Re-read because Dispose may have run while the message box was open.
				s = receiveSocket;
				if ( s != null )
				{
					try
					{
						s.BeginReceive( buff, 0, 102, SocketFlags.None, OnReceive, null );
					}
					catch( ObjectDisposedException )
					{
					}
				}
			}
		}
	}
}
