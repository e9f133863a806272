/*
 * Fades the object in or out over half a second, and when showing, rewinds and replays its
 * tweeners from the start.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex{
	public class HudEyeSkip : MonoBehaviour {

		public void Show(bool flg){
			FadeSetActive fadeSetActive = Util.AddComponentIfNotExist<FadeSetActive>(gameObject);
			fadeSetActive.duration = 0.500f;
			fadeSetActive.SetActive(flg);

			if(flg){
				InvokeTweeners invokeTweeners = Util.AddComponentIfNotExist<InvokeTweeners>(gameObject);
				invokeTweeners.ResetToBeginning();
				invokeTweeners.PlayFoward(null);
			}
		}
	}
}
