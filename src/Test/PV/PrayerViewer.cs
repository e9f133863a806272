/*
 * Holds the prayer viewer's UI parts and data, reachable through the static Get. Awake finds the
 * image, icon and menu components, then chains asset setup, action table loading and character
 * data loading. Only when the last step finishes does OnInitialized fill the menus, restore the
 * saved prayer and start ImageControl.
 */
using UnityEngine;

using ValriNex;

namespace Test.PV
{

public class PrayerViewer : MonoBehaviour
{
	static private PrayerViewer viewer;

	private void Awake()
	{
		// Set first, because the ImageControl constructor below calls Get.
		viewer = this;
		SoundVolumeSetting.ApplyVolumeToSoundUtil();

		this.prayerImage = Prirerex.Util.FindAndGetComponent<CharacterImage>( gameObject, "ImageParent/Image", true );
		this.prayerIcon = Prirerex.Util.FindAndGetComponent<CharacterImage>( gameObject, "IconParent/Icon", true );
		this.imageControl = new ImageControl();
		this.selectPrayerMenu = Prirerex.Util.GetComponent<SelectPrayerMenu>( gameObject, true );
		this.selectVoiceMenu = Prirerex.Util.GetComponent<SelectVoiceMenu>( gameObject, true );

		Prirerex.AssetResource.Initialize( Prirerex.AssetResourceSetting.MakeFromResourceFile( "ActionPartLoadSetting" ), null );
		ActionTableUtil.Initialize( ()=>{
			this.dataMaker = new CharacterDataMaker();
			this.dataMaker.ReserveAllData();
			this.dataMaker.StartLoad( ()=>{
				OnInitialized();
			} );
		} );
	}

	private void OnInitialized()
	{
		this.prayerImage.Clear();
		this.prayerIcon.Clear();
		this.gameData = new ActionData();

		this.selectPrayerMenu.AddAllPrayer();
		this.selectVoiceMenu.AddPrayerVoiceType();

		// The reservation is set before Start, which is where it is consumed.
		PlayerPrefsData data = PlayerPrefsData.Load();
		if ( data != null )
			this.imageControl.reservePrayerID = data.prayerID;

		this.imageControl.Start();
	}

	public ImageControl imageControl { get; private set; }
	public SelectPrayerMenu selectPrayerMenu { get; private set; }
	public SelectVoiceMenu selectVoiceMenu { get; private set; }
	public CharacterImage prayerImage { get; private set; }
	public CharacterImage prayerIcon { get; private set; }
	public CharacterDataMaker dataMaker { get; private set; }
	/// <summary>
	/// Null until OnInitialized, just as dataMaker is null until the action table callback runs.
	/// </summary>
	public ActionData gameData { get; private set; }

	static public PrayerViewer Get()
	{
		return viewer;
	}
}

}
