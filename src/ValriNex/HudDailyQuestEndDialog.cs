/*
 * Shows the daily quest end dialog in one of four variants: success, time up, death or retreat.
 * Show activates the matching child, puts the prayer's image on that child's Image and shows the
 * dialog. When the show animation ends, a timer waits waitTime1 and plays a clear or failure
 * voice. It then waits the clip length plus waitTime2, or 1 s when there is no clip, before
 * hiding. OnDialogRemoved runs the end action unless HideAndDestroy has cleared it.
 */
using UnityEngine;
using Prirerex;
using System;

namespace ValriNex
{
	/// <summary>
	/// デイリークエスト終了ダイアログ
	/// </summary>
	[RequireComponent (typeof(Dialog))]
	public class HudDailyQuestEndDialog : MonoBehaviour
	{
		private Dialog dialog = null;
		private Action endAction = null;
		GameObject goSuccess = null;
		GameObject goTimeUp = null;
		GameObject goDead = null;
		GameObject goRetreat = null;
		PrayerInfo prayerInfo = null;
		CharacterDataMaker dataMaker = null;
		WaitTimerSecond waitTimer = null;
		ShowType showType;
		CharacterImage characterImage = null;

		public enum ShowType{
			Success,
			TimeUp,
			Dead,
			Retreat,
		}



		/// <summary>
		/// ダイアログ表示終了後ボイス再生までの待ち時間
		/// </summary>
		[Header("ダイアログ表示終了後ボイス再生までの待ち時間")]
		public float waitTime1 = 0.25f;

		/// <summary>
		/// ボイス再生終了後ダイアログ非表示アニメまでの待ち時間
		/// </summary>
		[Header("ボイス再生終了後ダイアログ非表示アニメまでの待ち時間")]
		public float waitTime2 = 0.25f;

		void Awake() {
			waitTimer = new WaitTimerSecond();
			dialog = Util.GetComponent<Dialog>(gameObject);

			goSuccess  = Util.Find(gameObject, "Success");
			goTimeUp   = Util.Find(gameObject, "Failure_TimeUP");
			goDead     = Util.Find(gameObject, "Failure_Dead");
			goRetreat  = Util.Find(gameObject, "Failure_Retreat");
		}
		
		public void Show(DialogParent dialogparent, CharacterDataMaker maker, PrayerInfo info, ShowType type, Action action){
			Util.SetLayerRecursive(gameObject, dialogparent.gameObject.layer);
			endAction = action;	
			prayerInfo = info;
			dataMaker = maker;
			showType = type;
			goSuccess.SetActive(type == ShowType.Success);
			goTimeUp.SetActive(type == ShowType.TimeUp);
			goDead.SetActive(type == ShowType.Dead);
			goRetreat.SetActive(type == ShowType.Retreat);
			// At most one variant is active, so at most one of these lookups assigns
			// characterImage.
			if(goSuccess.activeSelf){
				characterImage = Util.FindAndGetComponent<CharacterImage>(goSuccess, "Image", false);
			}
			if(goTimeUp.activeSelf){
				characterImage = Util.FindAndGetComponent<CharacterImage>(goTimeUp, "Image", false);
			}
			if(goDead.activeSelf){
				characterImage = Util.FindAndGetComponent<CharacterImage>(goDead, "Image", false);
			}
			if(goRetreat.activeSelf){
				characterImage = Util.FindAndGetComponent<CharacterImage>(goRetreat, "Image", false);
			}
			if(characterImage != null){
				// Without prayer info, the image is hidden; GetPlayAudioClip then also returns
				// null, so the close waits a fixed 1 s.
				if(prayerInfo != null){
					characterImage.gameObject.SetActive(true);
					characterImage.SetPrayerImage(dataMaker, prayerInfo);
				}else{
					characterImage.gameObject.SetActive(false);
				}
			}

			dialog.Show(dialogparent);
		}
		
		void OnDialogShowAnimationEnd(){
			waitTimer.Clear();
			// The second Start is issued from inside the first callback on the same timer. For
			// example, a 2.0 s clip with the default settings gives 0.25 s before the voice and
			// then 2.25 s until the hide.
			waitTimer.Start(waitTime1,
				            (int _n1) => {
								var audioClip = GetPlayAudioClip();
				                float second;
				                if(audioClip != null){
				                    SoundUtil.PlayVoice(audioClip);
				                    second = audioClip.length + waitTime2;
				                }else{
				                    second = 1f;
				                }
				                waitTimer.Start(second, (int _n2) => {
				                    dialog.HideAndDestroy();
				                });
			  				}
						);
		}
		
		void OnDialogRemoved() {
			if(endAction != null){
				endAction();
			}
		}
		
		public void HideAndDestroy() {
			endAction = null;
			dialog.HideAndDestroy();
		}
		
		AudioClip GetPlayAudioClip() {
			if( prayerInfo == null ) {
				return null;
			}
			switch(showType) {
			case ShowType.Success:
				return dataMaker.GetPrayerVoice(prayerInfo.prayerResourceInfo, PrayerVoiceType.QuestClear);
			case ShowType.TimeUp:
			// All three failure types share the QuestFailure voice.
			case ShowType.Dead:
			case ShowType.Retreat:
				return dataMaker.GetPrayerVoice(prayerInfo.prayerResourceInfo, PrayerVoiceType.QuestFailure);
			default:
				Log.Error("不明なタイプ type:{0}", showType);
				break;
			}
			return null;		
		}
	
		public static HudDailyQuestEndDialog MakeDialog () {
			Log.Error();
			return null;
		}	
	}
}
