using System;
using System.Net;
using System.Net.Sockets;

namespace WOL
{
	/// <summary>
	/// Helpers for magic packets
	/// </summary>
	public class WolUtilities
	{
		private WolUtilities() {}

		/// <summary>
		/// Sends the magic packet of a MAC address like 00-1A-2B-3C-4D-5E as one UDP datagram
		/// </summary>
		public static void SendMagicPacket( string macAddress, string ipAddress, int portNumber )
		{
			string[] pairs = macAddress.Split( '-', ':' );
			if ( pairs.Length != 6 )
			{
				throw new FormatException( "A MAC address is six hex pairs, e.g. 00-1A-2B-3C-4D-5E." );
			}
			byte[] packet = new byte[ 102 ];
			for ( int i = 0; i < 6; i++ )
			{
				packet[i] = 0xFF;
				byte b = Convert.ToByte( pairs[i], 16 );
				for ( int j = 6 + i; j < 102; j += 6 )
				{
					packet[j] = b;
				}
			}
			using ( Socket s = new Socket( AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp ) )
			{
				s.SetSocketOption( SocketOptionLevel.Socket, SocketOptionName.Broadcast, true );
				s.SendTo( packet, new IPEndPoint( IPAddress.Parse( ipAddress ), portNumber ) );
			}
		}

		/// <summary>
		/// True when the packet is six 0xFF bytes and 16 copies of one address, which mac gets
		/// </summary>
		public static bool IsMagicPacket( byte[] packet, out string mac )
		{
			mac = BitConverter.ToString( packet, 6, 6 );
			for ( int i = 0; i < 6; i++ )
			{
				if ( packet[i] != 0xFF )
				{
					return false;
				}
				for ( int j = 12 + i; j < 102; j += 6 )
				{
					if ( packet[j] != packet[6 + i] )
					{
						return false;
					}
				}
			}
			return true;
		}
	}
}
