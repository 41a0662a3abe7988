using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace WOL
{
	/// <summary>
	/// Persists the Wol profiles to a XML format into the Isolated Storage
	/// </summary>
	public class WolProfileISSerializer : IWolProfileSerializer
	{
		/// <summary>
		/// Empty constructor
		/// </summary>
		public WolProfileISSerializer()	{}

		#region IWolProfileSerializer Members

		/// <summary>
		/// loads all the profiles from the Isolated Storage
		/// </summary>
		/// <returns></returns>
		public IDictionary Load()
		{

			// Profiles are keyed by ProfileName, so the caller gets an empty dictionary rather
			// than null when nothing can be read.
			IDictionary profiles = new ListDictionary();

			// A missing file means nothing has been saved yet and yields the empty dictionary;
			// other errors from opening the file still propagate.
			try
			{
				using ( IsolatedStorageFileStream f = getUserStorage( FileMode.Open ) )
				{
					XmlSerializer s = new XmlSerializer( typeof( SWolProfile[] ) );
					try
					{
						foreach( SWolProfile p in s.Deserialize( f ) as SWolProfile[] )
						{
							// If two saved profiles share a name, the later one replaces the
							// earlier.
							profiles[p.ProfileName] = p;
						}
					}
					catch( Exception )
					{
						//Unable to parse file!!! Old format?
						MessageBox.Show( null, "Could not load saved profiles (old version?). Warning: Saving profiles will erase old profile information."
							, "WOL - Magic Packet Sender" );
					}
				}
			}
			catch( FileNotFoundException )
			{
				//No saved profiles yet, do nothing
			}
			return profiles;
		}

		/// <summary>
		/// Saves all the profiles to the Isolated Storage
		/// </summary>
		/// <param name="profiles"></param>
		public void Save( IDictionary profiles )
		{
			// The array is sized to Count and filled in the dictionary's enumeration order.
			SWolProfile[] profileArray = new SWolProfile[ profiles.Count ];
			int i =0;
			foreach( object p in profiles.Values )
			{
				profileArray[i] = (SWolProfile)p;
				i++;
			}

			{
				// Create truncates any existing file, so every save replaces the whole stored set.
				IsolatedStorageFileStream f = getUserStorage( FileMode.Create );
				XmlSerializer s = new XmlSerializer( typeof( SWolProfile[] ) );
				s.Serialize( f, profileArray );
				f.Close();
			}
		}

		#endregion

		/// <summary>
		/// Private helper to open the storage file
		/// </summary>
		/// <param name="fileMode"></param>
		/// <returns></returns>
		private IsolatedStorageFileStream getUserStorage( FileMode fileMode )
		{
			using ( IsolatedStorageFile storage = IsolatedStorageFile.GetStore( IsolatedStorageScope.User | IsolatedStorageScope.Assembly | IsolatedStorageScope.Roaming, null, null ) )
			{
				return new IsolatedStorageFileStream( "profiles.wol", fileMode, storage );
			}
		}
	}
}
