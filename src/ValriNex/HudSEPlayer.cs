/*
 * Plays one sound effect each time the object is enabled, after waitTime seconds, measured with or
 * without time scale. The static helpers give a SoundMaker to every HudSEPlayer under a
 * GameObject, inactive ones included, or take it away again.
 */
using UnityEngine;
using Prirerex;
using Game;

namespace ValriNex {
	public class HudSEPlayer : MonoBehaviour {
		
		SoundMaker soundMaker;
		
		[Header("タイムスケールを無視")]
		public bool ignoreTimeScale = true;
		[Header("SE再生までの待ち時間")]
		public float waitTime = 0.0f;
		[Header("再生されるSE"),SoundSEID]
		public string seID = string.Empty;
		
		float progressTime;
		
		// Initialize
		
		public void Initialize( SoundMaker maker ) {
			soundMaker = maker;
		}
		
		public void Clear() {
			soundMaker = null;
		}
		
		void OnEnable() {
			// Re-enabling the object resets the timer, so the effect plays again on each enable.
			progressTime = 0.0f;
		}
		
		// Update
		void Update() {
			// A negative progressTime means the effect for this enable has already been handled.
			if( progressTime < 0.0f ) return;
			
			progressTime += Util.DeltaTime(ignoreTimeScale);
			
			// The comparison is strict, so with waitTime 0 the effect plays on the first Update
			// with a positive delta.
			if( progressTime > waitTime ) {
				PlaySE();
				// This is set even when PlaySE returned early for lack of a SoundMaker, so a
				// player with no SoundMaker stays silent until it is re-enabled.
				progressTime = -1.0f;
			}
		}
		
		void PlaySE() {
			if( soundMaker == null ) return;
			
			AudioClip clip = soundMaker.GetSE( seID );
			SoundUtil.PlaySE( clip );
		}
		
		// Static

		public static void InitializeChildren( GameObject go, SoundMaker sound ) {
			// The true argument includes inactive children, so players that are enabled later are
			// covered as well.
			var seplayers = go.GetComponentsInChildren<HudSEPlayer>(true);
			foreach( var seplayer in seplayers ) {
				seplayer.Initialize( sound );
			}
		}
		
		public static void ClearChildren( GameObject go ) {
			var seplayers = go.GetComponentsInChildren<HudSEPlayer>(true);
			foreach( var seplayer in seplayers ) {
				seplayer.Clear();
			}
		}
	}
}
