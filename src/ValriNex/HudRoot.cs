/*
 * Serves as the HUD root, finding each HUD part by its child path in Awake and exposing each one
 * through a read-only property for other code. It also switches a set of HUD objects on, passes a
 * SoundMaker to every SE player and animator event below it, shrinks the 2D UI out of view and
 * resets the counters and hooks in Clear.
 */
using UnityEngine;
using System;
using Game;
using Prirerex;

namespace ValriNex
{
	public class HudRoot : MonoBehaviour
	{
		// Public
		public HudGoalMember goalMember { get; private set; }
		public HudSkullCounter skullCounter { get; private set; }
		public HudEyeGauge eyeGauge { get; private set; }
		public HudEye eye { get; private set; }
		public HudParty party { get; private set; }
		public HudDebugKey debugKey { get; private set; }
		public HudDebugSceneName debugSceneName { get; private set; }
		public HudRemainTime remainTime { get; private set; }
		public DialogParent dialogParent { get; private set; }
		public HudUruScore uruScore { get; private set; }
		public HudProgressGauge progressGauge { get; private set; }
		public Camera hudCamera { get; private set; }
		public ValriNex.Result.ResultRoot resultRoot { get; private set; }
		public EffectParent2D effectParent2D { get; private set; }
		public HudPlaySpeedMenu playSpeedMenu { get; private set; }
		public HudBossHP bossHP { get; private set; }
		public HudPrayerDrop prayerDrop { get; private set; }
		public HudTouchCursor touchCursor { get; private set; }
		// Initialize

		void Awake() {

			// Each lookup uses a fixed child path, so renaming a child in the prefab breaks the
			// matching property.
			skullCounter = Util.FindAndGetComponent<HudSkullCounter>(gameObject,"SkullCounter");
			eyeGauge = Util.FindAndGetComponent<HudEyeGauge>(gameObject,"EyeGauge");
			eye = Util.FindAndGetComponent<HudEye>(gameObject,"UpperMenu/Eye");
			hudCamera = Util.FindAndGetComponent<Camera>(gameObject,"Camera");			
			debugKey = Util.FindAndGetComponent<HudDebugKey>(gameObject,"DebugKey");
			debugSceneName = Util.FindAndGetComponent<HudDebugSceneName>(gameObject,"DebugSceneName");
			goalMember = Util.FindAndGetComponent<HudGoalMember>(gameObject,"GoalMember");
			remainTime = Util.FindAndGetComponent<HudRemainTime>(gameObject,"RemainTime");
			dialogParent = Util.FindAndGetComponent<DialogParent>(gameObject,"DialogParentHudRoot");
			progressGauge = Util.FindAndGetComponent<HudProgressGauge>(gameObject,"ProgressGauge");
			uruScore = Util.FindAndGetComponent<HudUruScore>(gameObject,"UruScore");
			party = Util.FindAndGetComponent<HudParty>(gameObject,"Party");
			
			resultRoot = Util.FindAndGetComponent<ValriNex.Result.ResultRoot>(gameObject, "ResultRoot");
			effectParent2D = Util.FindAndGetComponent<EffectParent2D>(gameObject,"EffectParent2D");
			
			playSpeedMenu = Util.FindAndGetComponent<HudPlaySpeedMenu>(gameObject,"PlaySpeedMenu");
			bossHP = Util.FindAndGetComponent<HudBossHP>(gameObject,"BossHP");
			prayerDrop = Util.FindAndGetComponent<HudPrayerDrop>(gameObject,"PrayerDrop");
			goalMember = Util.FindAndGetComponent<HudGoalMember>(gameObject,"GoalMember");
			
			touchCursor = Util.FindAndGetComponent<HudTouchCursor>(gameObject,"TouchCursor");
			// The touch cursor ignores all input until it has a HUD camera, so it is given the
			// camera here.
			touchCursor.SetHudCamera( hudCamera );
		}

		// HUDを有効に切り替える
		public void SetActiveObjects()
		{
			// Only these six objects are activated. The other parts keep whatever active state the
			// prefab gives them.
			goalMember.gameObject.SetActive(true);
			playSpeedMenu.gameObject.SetActive(true);
			debugKey.gameObject.SetActive(true);
			progressGauge.gameObject.SetActive(true);
			bossHP.gameObject.SetActive(true);
			prayerDrop.gameObject.SetActive(true);
		}
		
		// SoundMakerを渡す
		public void SetSoundMaker( SoundMaker sound ) {
			// 子孫たちに SoundMaker を教える
			HudSEPlayer.InitializeChildren( gameObject, sound );
			HudAnimatorEvent.InitializeChildren( gameObject, sound );
		}

		/// <summary>
		/// Hides the 2D UI by scaling every direct child except the effect parent and the camera.
		/// Those two are kept so that 2D effects and rendering go on.
		/// </summary>
		public void Hide2DUI()
		{
			// HUDそのもののスケールを０に
			string[] excludeObj = { "EffectParent2D", "Camera" };

			for (int i = 0; i < transform.childCount; i++)
			{
				var childTrans = transform.GetChild(i);
			
				// Array.Find returns null when no excluded name matches, so only children outside
				// the list are shrunk.
				if(Array.Find(excludeObj, _s => _s == childTrans.name) == null)
				{
					// The scale is multiplied rather than set, so each call shrinks the children
					// 10,000 times further. Nothing in this class restores the scale.
					transform.GetChild(i).transform.localScale *= 0.0001f;
				}
			}
		}
		
		/// <summary>
		/// Detaches the SoundMaker from the descendants and resets the skull and score counters.
		/// </summary>
		public void Clear() {
			HudSEPlayer.ClearChildren( gameObject );
			HudAnimatorEvent.ClearChildren( gameObject );
			skullCounter.Clear();
			uruScore.Clear();
		}
	}
}
