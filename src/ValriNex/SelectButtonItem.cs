/*
 * A list button that raises onSelect with its buttonID when clicked; its label text can only be
 * written, through labelCaption.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex{
public class SelectButtonItem : MonoBehaviour {
	public System.Action<string> onSelect;

	UILabel uiLabel;
	UIButton uiButton;

	void Awake(){
		// buttonID stays empty until a caller sets it.
		buttonID = string.Empty;
		uiLabel = gameObject.GetComponentInChildren<UILabel>();
		uiButton = gameObject.GetComponentInChildren<UIButton>();
		uiButton.onClick.Add( new EventDelegate(OnClick) );
	}

	public string labelCaption{
		set{ uiLabel.text = value; }
	}

	public string buttonID{ 
		get; set; 
	}

	void OnClick(){
		if( onSelect!=null ) onSelect( buttonID );
	}

}
}
