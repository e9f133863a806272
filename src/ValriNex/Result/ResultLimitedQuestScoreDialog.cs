/*
 * Shows the event item points gained on a result screen. A counter animates the gain, a prayer
 * power display appears beside it, and a looping count sound plays meanwhile. Show stores the
 * result, sound maker and callback, sets up the counter and opens the dialog.
 * OnDialogShowAnimationEnd starts the counter, the prayers and AnimationEndCoroutine. That
 * coroutine plays the loop sound until the counter stops, waits for the prayers, waits one more
 * second, then calls the callback once. SkipAnimation clears the callback, so a skipped run never
 * calls it. OnDestroy clears the coroutine and stops the sound.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Prirerex;


namespace ValriNex.Result
{
	public class ResultLimitedQuestScoreDialog : MonoBehaviour {

		[Header("数値変化最大アニメーション時間")]
		public float scoreAnimMaxDulation = 2.0f;

		[Header("数値が1変化するときのアニメーション時間")]
		public float scoreAnimDulationPerValue = 0.01f;

		[Header("数値が変化するときの音")]
		[SoundSEID]
		public string seID = string.Empty;
		
		FrameCoroutine frameCoroutine;

		EventItemPowerPrayers eventItemPowerPrayers;
		UILabel labelName;
		ItemInfoIcon itemInfoIcon;
		ScoreCounter scoreCounter;
		Game.SoundMaker soundMaker;

		Dialog dialog;
		Action endAction;

		EventItemPowerValue totalPowerValue;
		GameResult gameResult;

		/// <summary>
		/// Serial of the looping count sound, kept so OnDestroy can stop it if the dialog goes away
		/// mid-count.
		/// </summary>
		int seSerial;

		void Awake() {
			frameCoroutine = new FrameCoroutine();
			itemInfoIcon = Util.FindAndGetComponent<ItemInfoIcon>( gameObject, "ItemIcon" );
			scoreCounter = Util.FindAndGetComponent<ScoreCounter>( gameObject, "ScoreCounter" );
			dialog = Util.GetComponent<Dialog>( gameObject );
			labelName = Util.FindAndGetComponent<UILabel>( gameObject, "LabelName" );
			eventItemPowerPrayers = Util.FindAndGetComponent<EventItemPowerPrayers>( gameObject, "Prayers" );
			totalPowerValue = Util.FindAndGetComponent<EventItemPowerValue>( gameObject, "TotalPowerValue" );
		}

		void OnDestroy() {
			if( frameCoroutine != null ) {
				frameCoroutine.Clear();
			}

			SoundUtil.Stop( seSerial );
			seSerial = -1;
		}

		void OnDialogShowAnimationEnd() {
			scoreCounter.StartAnimation();

			// Reads the prayer list from the result stored by Show, so Show must run before the
			// dialog finishes opening.
			eventItemPowerPrayers.Show( gameResult.resultReward.limitedEventItemPowerPrayerList, totalPowerValue );
			
			frameCoroutine.Start( AnimationEndCoroutine() );

		}

		#region Public

		/// <summary>
		/// 表示する
		/// </summary>
		public void Show( DialogParent dlgparent, Game.SoundMaker sound, GameResult gameresult, Action endaction ) {

			gameResult = gameresult;
			soundMaker = sound;
			endAction = endaction;
			
			HudSEPlayer.InitializeChildren( gameObject, sound );
			HudAnimatorEvent.InitializeChildren( gameObject, sound );
			
			var result = gameresult.resultReward;

			labelName.text = result.eventItemInfo.name;
			itemInfoIcon.SetIcon( result.eventItemInfo );
			// Passes the amount held before this quest and the amount gained. For example, 120
			// held with 20 gained passes 100 and 20.
			scoreCounter.SetParam( result.eventItemNum - result.eventItemGetNum, result.eventItemGetNum, scoreAnimMaxDulation, scoreAnimDulationPerValue );
			dialog.Show( dlgparent );
		}

		/// <summary>
		/// アニメーションの終了
		/// </summary>
		public void SkipAnimation() {
			// Skipping only acts while something is animating, so the callback survives if nothing
			// is running.
			if( scoreCounter.nowAnimation == false && eventItemPowerPrayers.nowAnimation == false ) {
				return;
			}
			scoreCounter.SkipAnimation();
			eventItemPowerPrayers.SkipAnimation();
			// The coroutine still finishes its waits but finds no callback, so after skipping the
			// caller must move on itself.
			endAction = null;
		}

		/// <summary>
		/// 表示アニメーション中かどうか
		/// </summary>
		public bool nowAnimation {
			// Reflects only the counter, not the prayer animation.
			get { return scoreCounter.nowAnimation; }
		}

		/// <summary>
		/// 閉じる
		/// </summary>
		public void HideAndDestroy() {
			dialog.HideAndDestroy();
			endAction = null;
		}
		#endregion

		IEnumerator AnimationEndCoroutine() {
			// カウント音を再生する
			if( soundMaker != null ) {
				// The sound is started only when a sound maker was passed to Show.
				seSerial = SoundUtil.PlayLoopSE( soundMaker.GetSE( seID ) );
			}

			while( scoreCounter.nowAnimation ) {
				yield return 0;
			}

			SoundUtil.Stop( seSerial );

			// 加護のアニメーション終了まで待つ
			while( eventItemPowerPrayers.nowAnimation == true ) {
				yield return 0;
			}
			
			// 1秒待ってポイントカウンターを閉じる
			float time = 1;
			// One second of unscaled time, so the pause still passes when the time scale is zero.
			while( time > 0 ) {
				time -= Time.unscaledDeltaTime;
				yield return 0;
			}
			
			// 終わり、アクションがあるならそれを呼ぶ
			if( endAction != null ) {
				endAction();
				endAction = null;
			}
		}

		#region Make

		public static ResultLimitedQuestScoreDialog MakeDialog() {
			var prefab = Util.ResourceInstantiate<GameObject>( "ActionPart/Prefab/Dialog/Result/ResultLimitedQuestScoreDialog" );
			return Util.GetComponent<ResultLimitedQuestScoreDialog>( prefab );
		}

		#endregion
	}
}
