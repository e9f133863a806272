/*
 * Drives the quest start, clear, retreat and failure dialogs. MakeDialog picks a prefab by quest
 * type and dialog type. Show wires sound to the descendants, sets the character image and opens
 * the Dialog. When the show animation ends, a shared timer waits waitTime1 and then plays the
 * prayer's voice, or shows its text when it has no voice. After a computed time the same timer
 * hides and destroys the dialog. Hiding stops the timer and the voice, and removal runs the stored
 * callback unless HideAndDestroy cleared it first.
 */
using UnityEngine;
using System;
using Game;
using Prirerex;

namespace ValriNex
{
	[RequireComponent(typeof(Dialog))]
	public class HudQuestStartEndDialog : MonoBehaviour
	{
		/// <summary>
		/// Selects which of the prayer's voices or voice texts OnDialogShowAnimationEnd fetches
		/// from the CharacterDataMaker.
		/// </summary>
		[Header("発音するボイスタイプ"),PrayerVoiceTypeUI]
		public PrayerVoiceType prayerVoiceType;

		Dialog dialog;
		Action endAction;
		VoiceIcon voiceIcon;

		PrayerInfo prayerInfo;
		CharacterDataMaker dataMaker;
		WaitTimerSecond voiceWaitTimer;
		CharacterImage characterImage;
		/// <summary>
		/// Holds the value last returned by SoundUtil.PlayVoice. OnDialogHideAnimationStart passes
		/// it to SoundUtil.Stop whether or not a voice was played in this showing.
		/// </summary>
		int voiceSerial;
		GRDetailVoiceMessage voiceMessage;
		GRDetailVoiceMessageParent voiceMessageParent;
		
		[Header("ダイアログ表示終了後ボイス再生までの待ち時間")]
		public float waitTime1 = 0.25f;
		[Header("ボイス再生終了後ダイアログ非表示アニメまでの待ち時間")]
		public float waitTime2 = 0.25f;
		[Header("最低限のボイス再生時間.ボイスが短いときの対処のため")]
		public float minimumVoicePlayTime = 1.0f;
		[Header("ボイスが無いキャラのメッセージ表示時間1行毎")]
		public float messageTextShowTimePerLine = 3.0f;
		
		
		// Initialize
		void Awake() {
			voiceWaitTimer = new WaitTimerSecond();
			
			dialog = Util.GetComponent<Dialog>(gameObject);
			voiceIcon = Util.FindAndGetComponent<VoiceIcon>(gameObject,"VoiceIcon");
			// The two message components are looked up with false and may be missing. The text
			// branch of OnDialogShowAnimationEnd needs both of them.
			voiceMessage = Util.FindAndGetComponent<GRDetailVoiceMessage>(gameObject,"VoiceMessage",false);
			voiceMessageParent = Util.FindAndGetComponent<GRDetailVoiceMessageParent>(gameObject,"VoiceMessageParent",false);
			
			DialogHideOnTouch hideOnTouch;

			// The component is added at runtime, so every instance gets these two settings in
			// code.
			hideOnTouch = gameObject.AddComponent<DialogHideOnTouch>();
			hideOnTouch.waitShowAnimationEnd = true;
			hideOnTouch.touchWaitTime = 0.5f;
		}


		public void Show( DialogParent dialogparent, CharacterDataMaker maker, SoundMaker sound, PrayerInfo info, Action action ) {
			// 子孫たちに SoundMaker を教える
			HudSEPlayer.InitializeChildren( gameObject,sound );
			HudAnimatorEvent.InitializeChildren( gameObject, sound );
			
			Util.SetLayerRecursive( gameObject, dialogparent.gameObject.layer );

			endAction = action;
			
			prayerInfo = info;
			dataMaker = maker;
			
			// The image is optional and is looked up on each Show. Without prayer info it is
			// hidden rather than left showing its last image.
			characterImage = Util.FindAndGetComponent<CharacterImage>( gameObject, "Image", false );

			if( characterImage != null && prayerInfo != null ) {
				characterImage.gameObject.SetActive(true);
				characterImage.SetPrayerImage( dataMaker, prayerInfo );
			}
			else if( characterImage != null ) {
				characterImage.gameObject.SetActive(false);
			}
			
			dialog.Show( dialogparent );
		}


		/// <summary>
		/// Example: with a 0.6 s voice the dialog stays max(0.6, 1.0) + 0.25 = 1.25 s after
		/// playback starts. Two lines of text give 3.0 × 2 + 0.25 = 6.25 s. With no prayer it stays
		/// 1.0 + 0.25 = 1.25 s.
		/// </summary>
		void OnDialogShowAnimationEnd() {
			voiceWaitTimer.Clear();
			voiceWaitTimer.Start( waitTime1, (_n1)=>{
				AudioClip voice = null;
				string voiceText = null;
				if( prayerInfo != null ) {
					if( prayerInfo.hasVoice ) {
						// A prayer marked hasVoice can still yield a null clip. In that case
						// neither branch below applies and the minimum time is used.
						voice = dataMaker.GetPrayerVoice( prayerInfo.prayerResourceInfo, prayerVoiceType );
					}
					else {
						voiceText = dataMaker.GetPrayerVoiceText( prayerInfo.prayerResourceInfo, prayerVoiceType );
					}
				}
				
				float voiceWaitTime;
				if( voice != null ) {
					voiceSerial = SoundUtil.PlayVoice( voice );
					voiceIcon.SetVoiceSerial( voiceSerial );
					voiceWaitTime = Mathf.Max( voice.length, minimumVoicePlayTime ) + waitTime2;
				}
				else if( voiceText != null && voiceMessage != null && voiceMessageParent != null ) {
					float messageTimer = messageTextShowTimePerLine * GeneUtil.LineCount(voiceText);
					voiceWaitTime = messageTimer + waitTime2;
					// Sets the message's showDulation to the same per-line total that the hide
					// timer waits for, so the two durations match.
					voiceMessage.showDulation = messageTimer;
					voiceMessageParent.ShowMessage( voiceText );
				}
				else {
					voiceWaitTime = minimumVoicePlayTime + waitTime2;
				}
				
				// Starts the same timer again from inside its own callback.
				// OnDialogHideAnimationStart can therefore clear whichever stage is pending.
				voiceWaitTimer.Start( voiceWaitTime, (_n2)=>{
					dialog.HideAndDestroy();
				});
			});
		}
		
		
		/// <summary>
		/// Clears the shared timer and stops the voice of this showing, so neither one runs past
		/// the start of the hide animation.
		/// </summary>
		void OnDialogHideAnimationStart() {
			voiceWaitTimer.Clear();
			SoundUtil.Stop( voiceSerial );
		}
		
		void OnDialogRemoved() {
			if( endAction != null ) {
				endAction();
			}
		}


		/// <summary>
		/// Nulls endAction first, so closing the dialog this way skips the callback in
		/// OnDialogRemoved.
		/// </summary>
		public void HideAndDestroy() {
			endAction = null;
			dialog.HideAndDestroy();
		}
		
		
		/// <summary>
		/// Combinations that are not mapped, including other quest types, log an error and return
		/// null. Callers must check the result.
		/// </summary>
		public static HudQuestStartEndDialog MakeDialog( QuestType questtype, DialogType type ) {
			string path = String.Empty;

			if( questtype == QuestType.Normal ) {
				switch( type ) {
				case DialogType.Start:
					path = "ActionPart/Prefab/Dialog/QuestStartEnd/QuestStartDialogNormal";
					break;
				case DialogType.Clear:
					path = "ActionPart/Prefab/Dialog/QuestStartEnd/QuestClearDialogNormal";
					break;
				case DialogType.Retreat:
					path = "ActionPart/Prefab/Dialog/QuestStartEnd/QuestRetreatDialogNormal";
					break;
				case DialogType.Failure:
					path = "ActionPart/Prefab/Dialog/QuestStartEnd/QuestFailureDialogNormal";
					break;
				default:
					break;
				}
			}
			else if( questtype == QuestType.Daily ) {
				switch( type ) {
				case DialogType.Start:
					path = "ActionPart/Prefab/Dialog/QuestStartEnd/QuestStartDialogDaily";
					break;
				case DialogType.Clear:
					path = "ActionPart/Prefab/Dialog/QuestStartEnd/QuestClearDialogDaily";
					break;
				case DialogType.Retreat:
					path = "ActionPart/Prefab/Dialog/QuestStartEnd/QuestRetreatDialogDaily";
					break;
				case DialogType.Failure:
					path = "ActionPart/Prefab/Dialog/QuestStartEnd/QuestFailureDialogDaily";
					break;
				default:
					break;
				}
			}
			else if( questtype == QuestType.Boss ) {
				switch( type ) {
				case DialogType.Start:
					path = "ActionPart/Prefab/Dialog/QuestStartEnd/QuestStartDialogBoss";
					break;
				case DialogType.Clear:
					path = "ActionPart/Prefab/Dialog/QuestStartEnd/QuestClearDialogBoss";
					break;
				case DialogType.Retreat:
					path = "ActionPart/Prefab/Dialog/QuestStartEnd/QuestRetreatDialogBoss";
					break;
				case DialogType.Failure:
					path = "ActionPart/Prefab/Dialog/QuestStartEnd/QuestFailureDialogBoss";
					break;
				default:
					break;	
				}
			}
			
			if( String.IsNullOrEmpty(path) ) {
				Log.Error( "エラー questtype:{0} type:{1}",questtype, type );
				return null;
			}

			GameObject go = Util.ResourceInstantiate<GameObject>( path );
			HudQuestStartEndDialog dialog = Util.GetComponent<HudQuestStartEndDialog>( go );
			return dialog;
		}


		// タイプ
		public enum DialogType {
			Start,
			Clear,
			Retreat,
			Failure,
		}
	}
}
