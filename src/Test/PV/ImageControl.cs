/*
 * Shows a chosen prayer's icon and image in the PrayerViewer and hands voice playback to a
 * VoiceControl. Start subscribes to the prayer menu and applies any reserved ID once. Each
 * selection after that displays the prayer, restarts voice control for it and saves it to
 * PlayerPrefs, until End unsubscribes and clears both images.
 */
using UnityEngine;

using ValriNex;

namespace Test.PV
{

public class ImageControl
{
	private PrayerViewer viewer;
	private VoiceControl voiceControl;

	public bool isStarted { get; private set; }
	public ImageControl()
	{
		// Relies on PrayerViewer.Awake having stored the viewer before constructing this object.
		viewer = PrayerViewer.Get();
		voiceControl = new VoiceControl();
	}
	public string reservePrayerID { get; set; }
	public void Start()
	{
		Prirerex.Log.Assert( !isStarted, "既に開始済み" );

		this.isStarted = true;
		this.viewer.selectPrayerMenu.onSelect += OnSelectPrayer;

		// A reserved ID that fails to load only logs a warning, and the reservation is cleared
		// either way, so it applies once.
		if ( !string.IsNullOrEmpty( this.reservePrayerID ) )
		{
			try
			{
				SelectPrayer( this.reservePrayerID );
			}
			catch ( System.Exception )
			{
				Prirerex.Log.Warning( "reservePrayerID:{0}　のロードに失敗しました", this.reservePrayerID );
			}
		}
		this.reservePrayerID = string.Empty;
	}
	public void End()
	{
		if ( !isStarted ) return;
		this.isStarted = false;
		this.viewer.selectPrayerMenu.onSelect -= OnSelectPrayer;

		this.viewer.prayerIcon.Clear();
		this.viewer.prayerImage.Clear();
	}

	private void OnSelectPrayer()
	{
		string id = this.viewer.selectPrayerMenu.selectPrayerID;
		SelectPrayer( id );

		PlayerPrefsData data = new PlayerPrefsData();
		data.prayerID = id;
		data.Save();
	}

	private void SelectPrayer( string id )
	{
		PrayerInfo info = this.viewer.gameData.MakePrayerInfo( id, -1 );
		this.viewer.prayerIcon.SetPrayerIcon( this.viewer.dataMaker, info );
		this.viewer.prayerImage.SetPrayerImage( this.viewer.dataMaker, info );

		voiceControl.End();
		voiceControl.Start( id );
	}
}

}
