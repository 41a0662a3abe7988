using System.Collections;

namespace WOL
{
	/// <summary>
	/// Loads and saves the Wol profiles, keyed by ProfileName
	/// </summary>
	public interface IWolProfileSerializer
	{
		/// <summary>Loads all the profiles</summary>
		IDictionary Load();

		/// <summary>Saves all the profiles</summary>
		void Save( IDictionary profiles );
	}
}
