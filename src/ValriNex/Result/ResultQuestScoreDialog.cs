/*
 * Shows a result dialog with one score counter found under DokuroGetCounter and four more keyed by
 * MatterType, and animates each from its starting score to its new total. MakeDialog instantiates
 * the prefab, Show gives every counter its start and added values and opens the dialog, and
 * OnDialogShowAnimationEnd starts all counters together. It also starts a frame coroutine that
 * loops a sound effect until no counter is animating, then calls the end callback once.
 * SkipAnimation snaps the counters to their totals and drops the callback, so a skipped dialog
 * never calls it. Hide and OnDestroy both stop the looping sound and clear the coroutine.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

namespace ValriNex.Result
{
	[RequireComponent(typeof(Prirerex.Dialog))]
	public class ResultQuestScoreDialog : MonoBehaviour
	{
		private Prirerex.Dialog dialog;
		private ScoreCounter scoreCounterSkull;
		/// <summary>
		/// One counter per MatterType value registered in Awake; Show, OnDialogShowAnimationEnd,
		/// SkipAnimation and nowAnimation all iterate this map.
		/// </summary>
		private Dictionary<MatterType, ScoreCounter> scoreCouterUru;
		private Prirerex.FrameCoroutine frameCoroutine;
		/// <summary>
		/// Callback stored by Show and invoked at most once when counting finishes; it is nulled
		/// after use or on a skip.
		/// </summary>
		private Action endAction = null;
		/// <summary>
		/// Handle of the looping count sound, kept so Hide, SkipAnimation, OnDestroy and the end
		/// coroutine can stop it.
		/// </summary>
		private int seSerial;
		private Game.SoundMaker soundMaker = null;

		[Header("数値変化最大アニメーション時間")]
		public float scoreAnimMaxDulation = 2.0f;		
		[Header("数値が1変化するときのアニメーション時間")]
		public float scoreAnimDulationPerValue = 0.01f;		
		[SoundSEIDAttribute]
		public string seID = string.Empty;

		private void Awake()
		{
			//! アニメーションをタイムスケールの影響を受けないようにする
			//! ダイアログ終了アニメが中途終了するのを防ぐ
			Animator[] anims = gameObject.GetComponentsInChildren<Animator>();
			foreach (Animator anim in anims)
			{
				anim.updateMode = AnimatorUpdateMode.UnscaledTime;
			}

			frameCoroutine = new Prirerex.FrameCoroutine();
			dialog = Prirerex.Util.GetComponent<Prirerex.Dialog>(gameObject, true);
			scoreCounterSkull = Prirerex.Util.FindAndGetComponent<ScoreCounter>(gameObject, "DokuroGetCounter", true);

			scoreCouterUru = new Dictionary<MatterType, ScoreCounter>();
			scoreCouterUru[MatterType.Sky] = Prirerex.Util.FindAndGetComponent<ScoreCounter>(gameObject, "UruSkyGetCounter", true);
			scoreCouterUru[MatterType.Wind] = Prirerex.Util.FindAndGetComponent<ScoreCounter>(gameObject, "UruWindGetCounter", true);
			scoreCouterUru[MatterType.Fire] = Prirerex.Util.FindAndGetComponent<ScoreCounter>(gameObject, "UruFireGetCounter", true);
			scoreCouterUru[MatterType.Water] = Prirerex.Util.FindAndGetComponent<ScoreCounter>(gameObject, "UruWaterGetCounter", true);
		}

		private void OnDestroy()
		{
			Prirerex.SoundUtil.Stop(seSerial);
	        if(frameCoroutine!=null) { frameCoroutine.Clear(); }
		}

		private void OnDialogShowAnimationEnd()
		{
	        scoreCounterSkull.StartAnimation();
	        foreach (var it in scoreCouterUru)
	        {
	            it.Value.StartAnimation();
	        }
	        frameCoroutine.Start(AnimationEndCoroutine());
		}
		
		public void Show(Prirerex.DialogParent dlgparent, GameResult result, Game.SoundMaker sound, Action end)
		{
			HudSEPlayer.InitializeChildren(gameObject, sound);
			HudAnimatorEvent.InitializeChildren(gameObject, sound);
			soundMaker = sound;
			endAction = end;
			// Counters show the start value at once; the added amount is only counted up when
			// OnDialogShowAnimationEnd runs.
			scoreCounterSkull.SetParam(result.resultReward.startUruSkullScore.skullScore, result.resultReward.addUruSkullScore.skullScore, scoreAnimMaxDulation, scoreAnimDulationPerValue);

	        foreach (var it in scoreCouterUru)
	        {
	            scoreCouterUru[it.Key].SetParam(result.resultReward.startUruSkullScore.GetUruScore(it.Key), result.resultReward.addUruSkullScore.GetUruScore(it.Key), scoreAnimMaxDulation, scoreAnimDulationPerValue);
	        }

			dialog.Show(dlgparent);
		}

		public void Hide()
		{
			dialog.HideAndDestroy();
			Prirerex.SoundUtil.Stop(seSerial);
			frameCoroutine.Clear();
		}

		public void SkipAnimation()
		{
			// Does nothing once every counter has stopped, so a finished dialog is left as it is.
			if(!nowAnimation) { return; }
			Prirerex.SoundUtil.Stop(seSerial);
			frameCoroutine.Clear();
			// Clearing the callback means the end coroutine, already cleared above, cannot call it
			// later either.
			endAction = null;
	        scoreCounterSkull.SkipAnimation();
	        foreach (var it in scoreCouterUru)
	        {
	            it.Value.SkipAnimation();
	        }
		}

		public bool nowAnimation
		{
			get
			{
		        if(scoreCounterSkull.nowAnimation) { return true; }
		        foreach (var it in scoreCouterUru)
		        {
		            if(it.Value.nowAnimation) { return true; }
		        }
		        return false;
			}
		}

		private IEnumerator AnimationEndCoroutine()
		{
			if(soundMaker != null)
			{
				seSerial = Prirerex.SoundUtil.PlayLoopSE(soundMaker.GetSE(seID), 0.0f);
			}
			// Polls once per frame until every counter reports that it has finished.
			while(nowAnimation)
			{
				yield return 0;
			}

			Prirerex.SoundUtil.Stop(seSerial);

			if(endAction != null)
			{
				endAction();
				endAction = null;
			}
		}


		public static ResultQuestScoreDialog MakeDialog()
		{
			GameObject prefab = Prirerex.Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Dialog/Result/ResultQuestScoreDialog");
			return Prirerex.Util.GetComponent<ResultQuestScoreDialog>(prefab, true);
		}
	}
}
