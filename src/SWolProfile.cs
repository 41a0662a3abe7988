namespace WOL
{
	/// <summary>
	/// A named machine to wake, and where its magic packet is sent
	/// </summary>
	public struct SWolProfile
	{
		/// <summary>The name the profile is kept under</summary>
		public string ProfileName;
		/// <summary>The MAC address to wake</summary>
		public string MacAddress;
		/// <summary>The IP address the packet is sent to</summary>
		public string IPAddress;
		/// <summary>The UDP port the packet is sent to</summary>
		public int PortNumber;
	}
}
