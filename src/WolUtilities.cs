using System;

namespace WOL
{
	/// <summary>
	/// Helpers for magic packets
	/// </summary>
	public class WolUtilities
	{
		private WolUtilities() {}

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
