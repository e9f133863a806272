/*
 * Shows a remaining time in seconds on a label as minutes:seconds and can start a time-extension
 * effect. Setting remainSecond reformats the label only when the value actually changes.
 */
using UnityEngine;
using Game;
using Prirerex;

namespace ValriNex
{
	public class HudRemainTime : MonoBehaviour
	{
		int mRemainSecond;
		UILabel timeLabel;
		HudRemainTimeEffect remainTimeEffect;
		


		// Initialize
		void Awake() {
			// Starts at -1, which UpdateLabel renders as "0:00".
			mRemainSecond = -1;
			timeLabel = Util.FindAndGetComponent<UILabel>( gameObject, "numCounter" );
			remainTimeEffect = Util.FindAndGetComponent<HudRemainTimeEffect>( gameObject, "RemainTimeEffect" );
			UpdateLabel();
		}
		

		// Public
		
		public int remainSecond {
			get {
				return mRemainSecond;
			}
			set {
				if( value == mRemainSecond ) return;
				
				mRemainSecond = value;
				UpdateLabel();
			}
		}
		
		public void StartTimeExtendEffect() {
			remainTimeEffect.StartAnimation();
		}

		// Private
		void UpdateLabel() {
			if( mRemainSecond <= 0 ) {
				timeLabel.text = "0:00";
			}
			else {
				// Example: 125 seconds gives m = 2 and s = 5, so the label shows "2:05". Zero or
				// any negative value shows "0:00".
				int m = mRemainSecond / 60;
				int s = mRemainSecond % 60;
				timeLabel.text = string.Format("{0}:{1:D2}",m,s);
			}
		}

	}
}
