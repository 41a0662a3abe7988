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
				packet[i] = (byte)( i < 6 ? 0xFF : i % 6 + 0xA0 );
			}
			string mac;
			Assert.True( WolUtilities.IsMagicPacket( packet, out mac ) );
			Assert.Equal( "A0-A1-A2-A3-A4-A5", mac );
			packet[ 101 ] = 0;
			Assert.False( WolUtilities.IsMagicPacket( packet, out mac ) );
		}

		[Fact]
		public void SendMagicPacketSendsOneDatagram()
		{
			using ( UdpClient client = new UdpClient( new IPEndPoint( IPAddress.Loopback, 0 ) ) )
			{
				client.Client.ReceiveTimeout = 5000;
				int port = ( (IPEndPoint)client.Client.LocalEndPoint ).Port;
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
			IDictionary kept = serializer.Load();
			try
			{
				SWolProfile a = new SWolProfile();
				a.ProfileName = "test a";
				a.MacAddress = "00-11-22-33-44-55";
				a.IPAddress = "127.0.0.1";
				a.PortNumber = 7;
				SWolProfile b = a;
				b.ProfileName = "test b";
				b.PortNumber = 9;
				IDictionary profiles = new Hashtable();
				profiles[a.ProfileName] = a;
				profiles[b.ProfileName] = b;
				serializer.Save( profiles );
				IDictionary loaded = serializer.Load();
				Assert.Equal( 2, loaded.Count );
				Assert.Equal( a, loaded["test a"] );
				Assert.Equal( b, loaded["test b"] );
			}
			finally
			{
				serializer.Save( kept );
			}
		}
	}
}
