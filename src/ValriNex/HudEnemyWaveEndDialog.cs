/*
 * Shows a wave-end Dialog with the number n in its Num label, and runs the stored end action when
 * OnDialogRemoved is called.
 */
using Prirerex;
using UnityEngine;
using System;
using Game;

namespace ValriNex
{
[RequireComponent(typeof(Dialog))]
public class HudEnemyWaveEndDialog : MonoBehaviour
{
	private Action endAction;
	private Dialog dialog;
	private UILabel labelNum;

	private void Awake()
	{
		labelNum = Util.FindAndGetComponent<UILabel>(this.gameObject, "Num", true);
		dialog = Util.GetComponent<Dialog>(this.gameObject);
	}


	public void Show(DialogParent dialogparent, SoundMaker soundmaker, int n ,Action action)
	{

		HudSEPlayer.InitializeChildren(this.gameObject, soundmaker);
		HudAnimatorEvent.InitializeChildren(this.gameObject, soundmaker);	labelNum.text = string.Format("{0}", n);
		endAction = action;
		Util.SetLayerRecursive(this.gameObject, dialogparent.gameObject.layer);
		dialog.Show(dialogparent);
	}

	/// <summary>
	/// Runs the end action each time it is called while one is stored; nothing here clears it.
	/// </summary>
	private void OnDialogRemoved()
	{
		if(endAction != null)
		{
			endAction();
		}
	}

	public void HideAndDestroy()
	{
		// Clearing the action first means that a removal following HideAndDestroy runs no end
		// action.
		endAction = null;
		dialog.HideAndDestroy();
	}

	public static HudEnemyWaveEndDialog MakeDialog()
	{
		GameObject go = Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Dialog/QuestStartEnd/EnemyWaveEndDialog");
		return Util.GetComponent<HudEnemyWaveEndDialog>(go);
	}
}
}
