/*
 * Plays a fighter's voice clips when its animator raises voice events, keeping at most one voice
 * playing by stopping the previous clip through its serial. Initialize must run before MoveStart,
 * which subscribes to the event. MoveEnd unsubscribes and returns early if the controller was
 * never started. Changing pause stops the current voice, and events that arrive while paused are
 * ignored.
 */
using Prirerex;
using UnityEngine;

namespace ValriNex
{
	public class FighterFigureVoiceController : MonoBehaviour
	{
		FigureAnimatorEvent figureAnimationEvent;
		FighterResourceInfo fighterResourceInfo;
		ActionTool actionTool;
		int lastVoiceSerial;
		bool mPause;

		public FighterFigureVoiceController ()
		{
			
		}

		public void Initialize (FighterResourceInfo resinfo, ActionTool tool)
		{
			figureAnimationEvent = Util.GetComponent<Figure>(gameObject, true).figureAnimationEvent;
			fighterResourceInfo = resinfo;
			actionTool = tool;
			// A value of -1 means no voice is tracked, and StopLastVoice skips stopping when the
			// serial is negative.
			lastVoiceSerial = -1;
			mPause = false;
		}

		public void MoveStart ()
		{
			Log.Assert(isStarted == false);
			isStarted = true;
			figureAnimationEvent.onVoiceEffect += OnVoiceEffect;

		}
		
		public void MoveEnd ()
		{
			if (isStarted == false) {
				return;
			}

			isStarted = false;
			figureAnimationEvent.onVoiceEffect -= OnVoiceEffect;
		}

		public bool isStarted {
			get;
			private set;
		}

		public bool pause {
			get {
				return mPause;
			}
			set {
				if (mPause == value) {
					return;
				}

				mPause = value;

				StopLastVoice();
			}
		}

		public void StopLastVoice ()
		{
			if (lastVoiceSerial < 0) {
				return;
			}
			SoundUtil.Stop (lastVoiceSerial);
			lastVoiceSerial = -1;
		}

		void OnVoiceEffect (string voiceid)
		{
			if (pause) {
				return;
			}

			var clip = actionTool.characterDataMaker.GetFighterVoice (fighterResourceInfo, voiceid);
			// A missing clip leaves the previous voice playing.
			if (clip == null) {
				return;
			}
			StopLastVoice ();
			lastVoiceSerial = SoundUtil.PlayVoice (clip);
		}
	}
}
