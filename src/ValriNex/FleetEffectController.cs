/*
 * Turns animation events from child StageItemAnimatorEvent components into spawned effects and
 * sound effects, using the ActionTool's effect and sound makers. Initialize stores the tool and
 * caches those children, inactive ones included. MoveStart then subscribes four handlers to each
 * cached child and MoveEnd removes them, so Initialize must come first. The shared LogicWaitTimer
 * schedules the delayed range effects and is cleared on both start and end.
 */
namespace ValriNex
{
	using UnityEngine;
	using Prirerex;

	/// <summary>
	/// 現状はGachaResultSceneのFleetエフェクト制御
	/// </summary>
	public class FleetEffectController : MonoBehaviour 
	{
		
		private ActionTool					tool;	//Effect生成に使用
		private bool						isStarted;
		private StageItemAnimatorEvent []	stageItemAnimationEvents;

		private LogicWaitTimer              waitTimer;
		
		public void Initialize(ActionTool _tool)
		{
			// The timer is created once and kept across repeated Initialize calls.
			if(waitTimer == null) {
				waitTimer		= new LogicWaitTimer();
			}
			tool									= _tool;
			// Children added after this call are not subscribed by MoveStart.
			stageItemAnimationEvents				= gameObject.GetComponentsInChildren<StageItemAnimatorEvent>(true);
		}

		/// <summary>コイ開始</summary>
		public void MoveStart()
		{
			// Guards against a second subscription, which would make every event run its handler
			// twice.
			Log.Assert(! isStarted, "すでに開始済み");
			isStarted								= true;

			//StageItemAnimatorEventクラスを持った子供探して、アニメーション時のエフェクトのイベント登録する.
			foreach(var ev in stageItemAnimationEvents) {
				ev.onEtcEffect						+= OnEtcEffect;
				ev.onEtcEffectAnchor				+= OnEtcEffectAnchor;
				ev.onSEEffect						+= OnSEEffect;
				ev.onEtcEffectRange					+= OnEtcEffectRange;
			}

			waitTimer.Clear();
		}

		/// <summary>コイ終了</summary>
		public void MoveEnd()
		{
			// There is no assert here; removing a handler that is not subscribed does nothing, so
			// a repeated MoveEnd leaves the events unchanged.
			isStarted = false;
			foreach(var ev in stageItemAnimationEvents) {
				ev.onEtcEffect						-= OnEtcEffect;
				ev.onEtcEffectAnchor				-= OnEtcEffectAnchor;
				ev.onSEEffect						-= OnSEEffect;
				ev.onEtcEffectRange					-= OnEtcEffectRange;
			}

			waitTimer.Clear();
		}

		//==================================================
		//private event
		//==================================================



		/// <summary>エフェクト生成</summary>
		private void OnEtcEffect(string effid)
		{
			if(string.IsNullOrEmpty(effid) == false) {
				var effect = tool.effectMaker.MakeEtcEffect(effid);
				if(effect != null) {
					// The effect is placed at this controller's position, not at the child that
					// raised the event.
					effect.SetFixedPosition(gameObject.transform.position);
					effect.PlayAndDestroy();
				}
			}
		}

		/// <summary>エフェクトアンカー用生成</summary>
		private void OnEtcEffectAnchor(string effid, Transform t)
		{
			if(string.IsNullOrEmpty(effid) == false) {
				var effect = tool.effectMaker.MakeEtcEffect(effid);
				if(effect != null) {
					effect.SetAnchorNormal(t);
					effect.PlayAndDestroy();
				}
			}
		}

		
		private void OnEtcEffectRange(ActionAnimatorEvent.EffectRangeParam param)
		{
			for(int i=0; i<param.count; ++i) {
				// Each of the param.count spawns gets its own random delay between 0 and
				// param.time, e.g. count 3 and time 2 gives three effects at random delays up to
				// 2.
				waitTimer.Start(Random.value * param.time, _n => {
					// The anchor may be destroyed before the delay ends; that spawn is then
					// skipped.
					if(param.transform != null) {
						// The offset spans half of rangeX and half of rangeY either side of the
						// anchor, e.g. rangeX 4 gives x from -2 to 2, added to the anchor position
						// as read when the spawn fires.
						var vec = new Vector3(ActionUtil.RandomRangeFloat(-param.rangeX * 0.5f, param.rangeX * 0.5f), ActionUtil.RandomRangeFloat(-param.rangeY * 0.5f, param.rangeY * 0.5f));
						var effect = tool.effectMaker.MakeEtcEffect(param.effectID);
						if(effect != null) {
							effect.SetFixedPosition(param.transform.position + vec);
							effect.PlayAndDestroy();
						}
					}
				});
			}

		}

		/// <summary>SE再生</summary>
		private void OnSEEffect(string seid)
		{
			if(string.IsNullOrEmpty(seid) == false) {

				var clip = tool.soundMaker.GetSE(seid);
				SoundUtil.PlaySE(clip);
			}
		}
	}
}
