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
	}
}
