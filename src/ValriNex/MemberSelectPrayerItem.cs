/*
 * A selectable prayer slot inside a fighter row. It exposes its icon for the row to fill and a
 * selected flag backed by its toggle, whose changes fade the checkmark in or out.
 */
using UnityEngine;
using Prirerex;
namespace ValriNex{
public class MemberSelectPrayerItem : MonoBehaviour {
	UIToggle uiToggle;
	FadeSetActive fadeSetActive;

	void Awake(){
		iconTexture = Util.FindAndGetComponent<CharacterImage>(gameObject, "BG/Image" );
		fadeSetActive = Util.FindAndAddComponentIfNotExist<FadeSetActive>(gameObject, "Checkmark" );

		uiToggle =  Util.FindAndGetComponent<UIToggle>(gameObject,"Toggle" );
		uiToggle.onChange.Add( new EventDelegate(OnChange) );
	}

	public CharacterImage iconTexture{ get; private set; }

	// 選択祈り人か？
	public bool selected {
		get{ return uiToggle.value; }
		set{ uiToggle.value = value; }
	}

	void OnChange(){
		fadeSetActive.SetActive( uiToggle.value );
	}

}
}
