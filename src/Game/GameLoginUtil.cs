/*
 * Stores and reads a per-platform login pair in PlayerPrefs as one "uuid:name" string. It can also
 * wipe both platform keys and make new GUIDs for first-time devices.
 */
namespace Game
{
	public static class GameLoginUtil
	{
		//	uuid と user_unique_name が保存されているか
		static public bool GetMobileLoginKey( out string uuid, out string user_unique_name, string key )
		{
			// A missing key comes back as the empty string. Splitting that gives a single empty
			// part, so the method returns false.
			string s = UnityEngine.PlayerPrefs.GetString( key );
			string[] split = s.Split( new char[]{ ':' } ); 

			// For example, "abc:def" yields uuid "abc" and name "def". Any further colon-separated
			// parts are ignored.
			uuid = 0 < split.Length ? split[ 0 ] : string.Empty;
			user_unique_name	= 1 < split.Length  ? split[ 1 ] : string.Empty;

			return string.IsNullOrEmpty( uuid ) == false && string.IsNullOrEmpty( user_unique_name ) == false;
		}

		static public void SetMobileLoginKey( string uuid, string user_unique_name, string key )
		{
			string s = uuid + ":" + user_unique_name;
			UnityEngine.PlayerPrefs.SetString( key, s );
			UnityEngine.PlayerPrefs.Save();
		}

		// user_unique_name 情報消去（データリストア検知時に使用）
		static public void ClearLoginKey()
		{
			//	iPhone と android 用に uuid 情報を消去
			UnityEngine.PlayerPrefs.SetString( "yuba.ios_login_key", string.Empty );
			UnityEngine.PlayerPrefs.SetString( "yuba.android_login_key", string.Empty );
			UnityEngine.PlayerPrefs.Save();
		}

		/// <summary>
		/// The "D" format is 32 hex digits in hyphen-separated groups, so it never contains the ':'
		/// separator.
		/// </summary>
		static public string NewGuid()
		{
			return System.Guid.NewGuid().ToString( "D" );
		}

		static public string GetCurrentLoginKey()
		{
			return "yuba.android_login_key";
		}
	}
}
