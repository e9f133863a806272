/*
 * Shows a time-bonus Dialog whose label is showMessage with the time key replaced by the remaining
 * value. It runs the stored end action on OnDialogRemoved, unless HideAndDestroy has cleared it
 * first.
 */
using Prirerex;
using UnityEngine;
using System;
using System.Collections.Generic;
using Game;

namespace ValriNex
{

[RequireComponent(typeof(Dialog))]
public class HudExtendTimeDialog : MonoBehaviour
{

	private Action endAction;
	private Dialog dialog;
	private UILabel labelMessage;

	[Header("\"${time}\"部分が秒に置き換わる")]
	public string showMessage = "BONUS +{time}秒";

	private void Awake()
	{
		labelMessage = Util.FindAndGetComponent<UILabel>(this.gameObject, "extendTime", true);
		dialog = Util.GetComponent<Dialog>(this.gameObject);
	}


	public void Show(DialogParent dialogparent, SoundMaker sound, float remain , Action action)
	{
		HudSEPlayer.InitializeChildren(this.gameObject, sound);
		HudAnimatorEvent.InitializeChildren(this.gameObject, sound);

		Dictionary<string , string> replaceDict = new Dictionary<string , string>();
		// The value goes in through float.ToString, so 10 becomes "10" and 2.5 becomes "2.5"; this
		// is the text that Util.ReplaceMapString puts in place of the time key.
		replaceDict["time"] =remain.ToString();
		string message = Util.ReplaceMapString( showMessage , replaceDict , true);

		labelMessage.text = message;
		endAction = action;
		Util.SetLayerRecursive(this.gameObject, dialogparent.gameObject.layer);
		dialog.Show(dialogparent);
	}

	private void OnDialogRemoved()
	{
		if(endAction != null)
		{
			endAction();
		}
	}

	public void HideAndDestroy()
	{
		// Clearing first means that hiding this way never runs the end action.
		endAction = null;
		dialog.HideAndDestroy();
	}

	public static HudExtendTimeDialog MakeDialog()
	{
		GameObject go = Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Dialog/Quest/ExtendTimeDialog");
		return Util.GetComponent<HudExtendTimeDialog>(go);
	}

}
}
