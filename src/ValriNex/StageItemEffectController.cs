/*
 * Plays a stage item's effects, sound effects and camera animations when its animator sends the
 * matching events. The static Initialize finds the item's StageItemAnimatorEvent in its children
 * and adds this component. MoveStart subscribes the handlers and MoveEnd removes them, so events
 * only act between those two calls. Every handler except the ranged one first checks that the
 * item, or the given anchor, is inside the camera's view. Ranged effects are spread over time
 * through a wait timer, which MoveEnd clears.
 */
using System;
using UnityEngine;
using Prirerex;

namespace ValriNex
{
	/// <summary>
	/// ステージアイテムのエフェクト－システムを制御するコンポーネント
	/// </summary>
	public class StageItemEffectController : MonoBehaviour
	{
		private ActionTool tool;
		private bool isStarted = false;
		private StageItemAnimatorEvent stageItemAnimationEvent;
		private StageItem stageItem;
		/// <summary>
		/// This holds the delayed spawns made by OnEtcEffectRange.
		/// </summary>
		private LogicWaitTimer waitTimer;
		
		/// <summary>
		/// Initializeを必ず呼ぶこと(Awakeで呼ぶとAddComponentIfNotExist最初に当たっても-1.0fまで時間をループさせるときにエフェクトが出る等、細かいタイミングで問題がおきるため）
		/// </summary>
		/// <param name="_tool">Tool.</param>
		/// <param name="item">Item.</param>
		public void Initialize (ActionTool _tool, StageItem item, StageItemAnimatorEvent evt)
		{
			waitTimer = new LogicWaitTimer ();
			tool = _tool;
			stageItem = item;
			stageItemAnimationEvent = evt;
		}

		/// <summary>
		/// 開始
		/// 
		/// </summary>
		public void MoveStart ()
		{
			// A second MoveStart would subscribe every handler twice and play each effect twice,
			// so it is asserted against.
			Log.Assert (isStarted == false, "すでに開始済み");
			isStarted = true;

			stageItemAnimationEvent.onEtcEffect += OnEtcEffect;
			stageItemAnimationEvent.onEtcEffectAnchor += OnEtcEffectPosition;
			stageItemAnimationEvent.onSEEffect += OnSEEffect;
			stageItemAnimationEvent.onCameraEffect += OnCameraEffect;
			stageItemAnimationEvent.onEtcEffectRange += OnEtcEffectRange;
		}

		/// <summary>
		/// 終了
		/// </summary>
		public void MoveEnd ()
		{
			// This makes MoveEnd harmless before MoveStart or when called twice.
			if (isStarted == false) {
				return;
			}
			isStarted = false;

			// Range effects that are scheduled but have not fired yet are held by this timer, so
			// clearing it stops them from appearing after the end.
			waitTimer.Clear ();

			stageItemAnimationEvent.onEtcEffect -= OnEtcEffect;
			stageItemAnimationEvent.onEtcEffectAnchor -= OnEtcEffectPosition;
			stageItemAnimationEvent.onSEEffect -= OnSEEffect;
			stageItemAnimationEvent.onCameraEffect -= OnCameraEffect;
			stageItemAnimationEvent.onEtcEffectRange -= OnEtcEffectRange;
		}

		/// <summary>
		/// エフェクト表示
		/// </summary>
		/// <param name="effid">エフェクト文字列</param>
		private void OnEtcEffect(string effid)
		{
			// The zero margins mean any position in view counts.
			if(!tool.actionToolCamera.InViewVolume (stageItem.bodyPosition , 0.0f ,0.0f)){
				return;
			}

			if (string.IsNullOrEmpty (effid) == false) {
				var effect = tool.effectMaker.MakeEtcEffect (effid, false);
				if (effect != null) {
					effect.SetFixedPositionEffectZ (stageItem.bodyPosition);
					effect.PlayAndDestroy ();
				}
			}
		}


		/// <summary>
		/// エフェクト表示
		/// </summary>
		/// <param name="effid">エフェクト文字列</param>
		private void OnEtcEffectPosition(string effid , Transform anchor )
		{
			// Visibility is checked at the anchor's position, not the item's body. The effect then
			// follows the anchor instead of staying at a fixed point.
			if (!tool.actionToolCamera.InViewVolume (anchor.position, 0.0f, 0.0f)) {
				return;
			}

			if (string.IsNullOrEmpty (effid) == false) 
			{
				var effect = tool.effectMaker.MakeEtcEffect (effid,false);
				if (effect != null) {
					effect.SetAnchorEffectZ (anchor);
					effect.PlayAndDestroy ();
				}
			}
		}

		/// <summary>
		/// SE表示
		/// </summary>
		/// <param name="seid">SE ID</param>
		private void OnSEEffect(string seid)
		{
			if (!tool.actionToolCamera.InViewVolume(stageItem.bodyPosition , 0.0f ,0.0f)) {
				return;
			}

			if (string.IsNullOrEmpty (seid) == false) {
				var clip = tool.soundMaker.GetSE (seid);
				SoundUtil.PlaySE (clip);
			}
		}

		/// <summary>
		/// カメラエフェクト表示
		/// </summary>
		/// <param name="expr">カメラアニメーション</param>
		private void OnCameraEffect(string expr)
		{
			// Note : 表示する領域が画面の 10% 以上あるなら
			if (!tool.actionToolCamera.InViewVolume(stageItem.bodyPosition, 0.1f, 0.1f)) {
				return;
			}

			tool.actionToolCamera.StartAnimation (expr);
		}

		/// <summary>
		/// 範囲内エフェクト生成
		/// </summary>
		private void OnEtcEffectRange(ActionAnimatorEvent.EffectRangeParam param) {

			// Each of the param.count effects gets its own random delay between 0 and param.time.
			// For example, with count 3 and time 2, three effects appear at separate moments
			// within 2 seconds. This handler does no view check.
			for (int i = 0; i < param.count; i++) {

				waitTimer.Start (UnityEngine.Random.value * param.time, (_n) => {

					// The transform is checked when the delay ends, because it may have been
					// destroyed while waiting.
					if (param.transform != null) {

						// The offset is uniform within half the range on each side. A rangeX of 4
						// gives an x offset between -2 and 2. The z offset is 0.
						var randomPos = new Vector3 (
							ActionUtil.RandomRangeFloat (-param.rangeX * 0.5f, param.rangeX * 0.5f),
							ActionUtil.RandomRangeFloat (-param.rangeY * 0.5f, param.rangeY * 0.5f)
						);

						var effect = tool.effectMaker.MakeEtcEffect (param.effectID, false);
						if (effect != null) {
							effect.SetFixedPositionEffectZ (param.transform.position + randomPos);
							effect.PlayAndDestroy ();
						}
					}
				});
			}
		}


		/// <summary>
		/// Returns null when the item has no StageItemAnimatorEvent in its children, so callers
		/// must handle a missing controller. MoveStart still has to be called afterwards.
		/// </summary>
		public static StageItemEffectController Initialize(StageItem item , ActionTool tool)
		{
			var stageitemevent = item.GetComponentInChildren <StageItemAnimatorEvent> ();
			if (stageitemevent == null) {
				return null;
			}
				
			var controller  = item.gameObject.AddComponentIfNotExist <StageItemEffectController> ();
			controller.Initialize (tool,item,stageitemevent);
			return controller;
		}
	}

}
