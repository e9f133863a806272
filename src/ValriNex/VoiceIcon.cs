/*
 * Fades an icon in while a given voice serial is playing and fades it out when playback stops.
 * SetVoiceSerial restarts a coroutine that waits 0.25 s of frame time, shows the icon only if the
 * voice is still playing, then polls each frame until playback ends.
 */
using UnityEngine;
using System.Collections;
using Prirerex;

namespace ValriNex
{
	public class VoiceIcon : MonoBehaviour
	{
		const float BeginFadeInterval = 0.25f;
		
		FadeSetActive fadeActive;
		FrameCoroutine frameCoroutine;
		bool isInitialized = false;

		void Awake () {
			Initialize();
		}

		void Initialize () {
			if(isInitialized){
				return;
			}
			isInitialized = true;

			frameCoroutine = new FrameCoroutine();
			fadeActive = Util.AddComponentIfNotExist<FadeSetActive>(gameObject);
			fadeActive.duration = BeginFadeInterval;
			// The icon starts hidden and appears only through the fade in the coroutine.
			gameObject.SetActive(false);
		}
		void OnDestroy () {
			if(frameCoroutine != null){
				frameCoroutine.Clear();
			}
		}

		public void SetVoiceSerial(int serial){
			// Calling Initialize here covers a call made before Awake, and the flag keeps
			// initialization to one run.
			Initialize();
			// Clearing first stops the previous serial's coroutine, so two checks never toggle the
			// icon at the same time.
			frameCoroutine.Clear();
			frameCoroutine.Start(VoiceCheckCoroutine(serial));
		}

		IEnumerator VoiceCheckCoroutine(int serial){
			float t = 0;
			while(t < BeginFadeInterval) {
				t += Time.deltaTime;
				yield return 0;
			}
			if(SoundUtil.IsPlaying(serial) && fadeActive != null){
				fadeActive.SetActive(true);			
			}
			while(SoundUtil.IsPlaying(serial)) {
				yield return 0;
			}
			if(fadeActive != null){
				fadeActive.SetActive(false);			
			}
		}
	}
}
