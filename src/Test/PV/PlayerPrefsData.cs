/*
 * Saves the last selected prayer ID as JSON under one fixed PlayerPrefs key and reads it back.
 */
using UnityEngine;

using ValriNex;

namespace Test.PV
{

public class PlayerPrefsData
{
	private const string PlayerPrefsKey = "PrayerViewerPrefsKey";

	public string prayerID = string.Empty;
	public PlayerPrefsData()
	{
	}

	public void Save()
	{
		string json = Prirerex.JsonUtil.ToJson( this, true, true );
		PlayerPrefs.SetString( PlayerPrefsKey, json );
	}
	static public PlayerPrefsData Load()
	{
		string json = PlayerPrefs.GetString( PlayerPrefsKey );

		// Returns null when nothing has been saved yet.
		if ( string.IsNullOrEmpty( json ) ) return null;

		return Prirerex.JsonUtil.ToObject<PlayerPrefsData>( json, false );
	}
}

}
