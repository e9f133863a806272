/*
 * Counts down a remaining time inside a Dialog. Every frame, UpdateUI checks whether the
 * whole-second value has dropped; if so, it plays a sound and spawns a clone of the hidden
 * CountDownNum template showing that second. Show must run first, because it supplies the sound
 * maker and the time source that UpdateUI reads. The end action runs once, when a clone finishes
 * after the count has reached 0.
 */
using Prirerex;
using UnityEngine;
using System;
using Game;

namespace ValriNex
{
[RequireComponent(typeof(Dialog))]
public class HudCountDownDialog : MonoBehaviour
{
	[SoundSEID, Header("カウントダウン時の音")]
	public string countDownSE = string.Empty;

	private Action endAction;
	private Dialog dialog;
	private int oldRemainSecond;
	private ILogicRemainTime remainTime;
	private Hud.CountDownNumber countDownNumberSrc;
	private int nextDepth;
	private SoundMaker soundMaker;

	private void Awake()
	{
		nextDepth = 0;
		dialog = Util.GetComponent<Dialog>(this.gameObject);
		countDownNumberSrc = Util.FindAndGetComponent<Hud.CountDownNumber>(this.gameObject, "CountDownNum", true);
		countDownNumberSrc.gameObject.SetActive(false);
	}

	private void Update()
	{
		UpdateUI();
	}

	public void Show(DialogParent dialogparent , SoundMaker soundmaker , ILogicRemainTime remaintime , Action end)
	{
		HudSEPlayer.InitializeChildren(this.gameObject, soundmaker);
		HudAnimatorEvent.InitializeChildren(this.gameObject, soundmaker);
		soundMaker = soundmaker;

		endAction = end;
		remainTime = remaintime;
		Util.SetLayerRecursive(this.gameObject, dialogparent.gameObject.layer);
		// Rounding sets the first number shown: a remaining 3.6 gives 4, so the first clone shows
		// 3 as soon as the time truncates to 3, while a remaining 3.4 gives 3 and nothing appears
		// until the time falls below 3.
		oldRemainSecond = (int)Math.Round(remaintime.remainTime);
		UpdateUI();
		dialog.Show(dialogparent);
	}

	public void HideAndDestroy()
	{
		dialog.HideAndDestroy();
	}

	private void UpdateUI()
	{
		if(remainTime == null || (int)remainTime.remainTime >= oldRemainSecond)
		{
			return;
		}

		var seID = soundMaker.GetSE(countDownSE);
		SoundUtil.PlaySE(seID, 0f);

		oldRemainSecond = (int)remainTime.remainTime;
		Hud.CountDownNumber num = countDownNumberSrc.MakeClone();
		nextDepth = num.SetStartAtWidgetDepth(nextDepth);
		num.gameObject.SetActive(true);
		num.Play(oldRemainSecond , ()=>{
			num.gameObject.SetActive(false);
			GameObject.Destroy(num.gameObject);

			if(oldRemainSecond == 0)
			{
				if(endAction != null)
				{
					Action a = endAction;
					endAction = null;
					a();
				}
			}
		});
	}

	public static HudCountDownDialog MakeDialog()
	{
		GameObject go = Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Dialog/Quest/CountDownDialog");
		return Util.GetComponent<HudCountDownDialog>(go);
	}
}
}
