/*
 * A member-selection row for one fighter, made of a fighter toggle and numbered prayer slots.
 * Initialize stores the fighter info and fills the labels and prayer icons. MakeFighterInfo later
 * returns a copy that keeps only the prayers whose slot toggles are on, and toggling fades a
 * checkmark in or out.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex{
public class MemberSelectFighterItem : MonoBehaviour {
	UIToggle uiToggle;
	FadeSetActive fadeSetActive;
	MemberSelectPrayerItem[] prayerItems;

	GameObject goFighter;
	FighterInfo fighterInfo;
	CharacterImage iconTexture;

	void Awake(){
		goFighter = Util.Find( gameObject, "Fighter" );
		fadeSetActive = Util.FindAndAddComponentIfNotExist<FadeSetActive>(goFighter, "Checkmark" );

		uiToggle =  Util.FindAndGetComponent<UIToggle>(goFighter,"Toggle" );
		uiToggle.onChange.Add( new EventDelegate(OnChange) );
		// Slots are found by the numbered path pattern "Prayer/Prayer{0}".
		prayerItems = Util.FindComponentsNumbering<MemberSelectPrayerItem>(gameObject,"Prayer/Prayer{0}");

		iconTexture = Util.FindAndGetComponent<CharacterImage>(gameObject, "Fighter/BG/Image" );
	}

	// プリペア後でないとマスターデータが読めないので注意
	public void Initialize( CharacterDataMaker iconmaker, FighterInfo fighterinfo ){
		iconTexture.SetFighterIcon( iconmaker, fighterinfo );
		fighterInfo = new FighterInfo( fighterinfo );		
		Util.FindAndGetComponent<UILabel>(goFighter,"Name").text = fighterinfo.name;
		Util.FindAndGetComponent<UILabel>(goFighter,"LV").text = fighterinfo.level.ToString();
		Util.FindAndGetComponent<UILabel>(goFighter,"Occupation").text = fighterinfo.occupation;
		// Slots beyond the fighter's prayer count are hidden: with two prayers and four slots,
		// slots 0 and 1 show icons and slots 2 and 3 go inactive.
		for( int i=0; i<prayerItems.Length; i++ ){
			if( i<fighterinfo.prayerInfoList.Count ){
				prayerItems[i].gameObject.SetActive(true);
				prayerItems[i].iconTexture.SetPrayerIcon( iconmaker, fighterinfo.prayerInfoList[i] );
			}else{
				prayerItems[i].gameObject.SetActive(false);
			}
		}
	}

	
	// 生成に必要な情報を取得する
	public FighterInfo MakeFighterInfo(){
		FighterInfo finfo = new FighterInfo( fighterInfo );
		// The list is emptied first so only selected prayers are added back, each as a new
		// PrayerInfo.
		finfo.prayerInfoList.Clear();
		// Loops over the fighter's prayers and indexes prayerItems with the same counter; prayers
		// beyond the slot count are not included.
		for( int i=0; i<fighterInfo.prayerInfoList.Count && i<prayerItems.Length; i++ ){
			if( prayerItems[i].selected ) finfo.prayerInfoList.Add( new PrayerInfo(fighterInfo.prayerInfoList[i]) );
		}
		return finfo;
	}

	public bool selected {
		get{ return uiToggle.value; }
		set{ uiToggle.value = value; }
	}

	void OnChange(){
		// The checkmark fades in or out to follow the toggle.
		fadeSetActive.SetActive( uiToggle.value );
	}

}
}
