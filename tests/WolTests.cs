/*
 * Checks that IsMagicPacket accepts a well-formed packet and rejects one with a single changed
 * byte. Checks that SendMagicPacket delivers one valid 102-byte datagram over loopback and refuses
 * a five-pair address. Checks that saved profiles load back equal, and that a disposed receiver
 * lets the same port be listened on again.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace WOL
{
	public class WolTests
	{
		[Fact]
		public void IsMagicPacketNeedsSixteenSameCopies()
		{
			byte[] packet = new byte[ 102 ];
			for ( int i = 0; i < 102; i++ )
			{
				// After the six 0xFF bytes, each byte is its index modulo 6 plus 0xA0, e.g. index
				// 6 is 0xA0 and index 11 is 0xA5.
				packet[i] = (byte)( i < 6 ? 0xFF : i % 6 + 0xA0 );
			}
			string mac;
			Assert.True( WolUtilities.IsMagicPacket( packet, out mac ) );
			Assert.Equal( "A0-A1-A2-A3-A4-A5", mac );
			// Index 101 is the last byte of the sixteenth copy, so only that copy then differs
			// from the first.
			packet[ 101 ] = 0;
			Assert.False( WolUtilities.IsMagicPacket( packet, out mac ) );
		}

		[Fact]
		public void SendMagicPacketSendsOneDatagram()
		{
			using ( UdpClient client = new UdpClient( new IPEndPoint( IPAddress.Loopback, 0 ) ) )
			{
				// Makes Receive fail after five seconds rather than hang if no datagram arrives.
				client.Client.ReceiveTimeout = 5000;
				int port = ( (IPEndPoint)client.Client.LocalEndPoint ).Port;
				// Mixed case with colons; the check below expects upper case with dashes.
				WolUtilities.SendMagicPacket( "0a:1B:2c:3D:4e:5F", "127.0.0.1", port );
				IPEndPoint from = null;
				byte[] packet = client.Receive( ref from );
				string mac;
				Assert.Equal( 102, packet.Length );
				Assert.True( WolUtilities.IsMagicPacket( packet, out mac ) );
				Assert.Equal( "0A-1B-2C-3D-4E-5F", mac );
			}
			Assert.Throws<FormatException>( () => WolUtilities.SendMagicPacket( "00-11-22-33-44", "127.0.0.1", 9 ) );
		}

		[Fact]
		public void SavedProfilesLoadByName()
		{
			IWolProfileSerializer serializer = new WolProfileISSerializer();
			// The stored profiles are kept here and written back in the finally block, so the test
			// does not replace them.
			IDictionary kept = serializer.Load();
			try
			{
				IDictionary profiles = new Hashtable();
				SWolProfile p = new SWolProfile();
				p.MacAddress = "00-11-22-33-44-55";
				p.IPAddress = "127.0.0.1";
				for ( int i = 0; i < 2; i++ )
				{
					p.ProfileName = "test " + i;
					p.PortNumber = i;
					profiles[p.ProfileName] = p;
				}
				serializer.Save( profiles );
				Assert.Equal( profiles, serializer.Load() );
			}
			finally
			{
				serializer.Save( kept );
			}
		}

		[Fact]
		public void ReceiverFreesItsPort()
		{
			// Binding to port 0 gets a free port number, which is released before the receivers
			// use it.
			UdpClient free = new UdpClient( 0 );
			int port = ( (IPEndPoint)free.Client.LocalEndPoint ).Port;
			free.Close();
			// The second Listen would fail if the first Dispose had left the port bound.
			for ( int i = 0; i < 2; i++ )
			{
				WolReceiver receiver = new WolReceiver();
				receiver.Listen( port );
				receiver.Dispose();
			}
		}
	}
}
