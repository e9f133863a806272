/*
 * Runs the quest-clear result: clear logo, remaining-time gauge, clear rank logo and message, and
 * treasure boxes. Show fills these from the GameResult and opens the dialog. After the show
 * animation, a rank other than E plays the clear logo first and then the gauge; rank E starts the
 * gauge at once. The gauge reports its final rank through OnAnimationClearRank, which sets the
 * number of boxes shown and the rank visuals. onStartAnimation and onEndAnimation fire when the
 * gauge starts and ends, and Hide clears both before closing. The treasure box methods forward to
 * TreasureBoxParent.
 */
using UnityEngine;
using System;

namespace ValriNex.Result
{
	[RequireComponent(typeof(Prirerex.Dialog))]
	public class ResultQuestClearDialog : MonoBehaviour
	{
		#region ListenerTypes
		
		public event Action onStartAnimation;	// アニメーションスタートのリスナー
		public event Action onEndAnimation;	// アニメーション終了のリスナー
		
		#endregion
		#region PrivateValue

		Prirerex.Dialog dialog;

		#endregion
		#region PublicValue

		public GameResult gameResult;
		public ClearRankLogo clearRankLogo;						// クリアランクコメント
		public ClearRankMessage clearRankMessage;				// クリアランクメッセージ
		public RemainTimeGauge remainTimeGauge;					// クリアランクゲージ
		public QuestClearLogo questClearLogo;
		public TreasureBoxParent treasureBoxParent;				// 宝箱
		
		#endregion
		#region UnityMethod

		/// <summary>
		/// Awake
		/// </summary>
		void Awake()
		{
			// 全アニメーターはタイムスケールに影響を受けないように設定する
			Animator[] animators = gameObject.GetComponentsInChildren<Animator>();
			foreach( Animator animator in animators )
			{
				animator.updateMode = AnimatorUpdateMode.UnscaledTime;
			}

			// 必ず子から行う
			dialog = Prirerex.Util.GetComponent<Prirerex.Dialog>( gameObject );
			clearRankLogo = Prirerex.Util.FindAndGetComponent<ClearRankLogo>( gameObject, "ClearRankLogo" );
			clearRankMessage = Prirerex.Util.FindAndGetComponent<ClearRankMessage>( gameObject, "ClearRankMessage" );
			questClearLogo = Prirerex.Util.FindAndGetComponent<QuestClearLogo>( gameObject, "QuestClearLogo" );
			treasureBoxParent = Prirerex.Util.FindAndGetComponent<TreasureBoxParent>( gameObject, "TreasureBoxParent" );
			remainTimeGauge = Prirerex.Util.FindAndGetComponent<RemainTimeGauge>( gameObject, "RemainTimeGauge" );
			// The gauge calls back with the rank it reaches; SkipAnimation calls the same handler
			// directly.
			remainTimeGauge.onAnimationClearRank += OnAnimationClearRank;
		}

		#endregion
		#region DialogEvent

		/// <summary>
		/// ダイアログの表示終了時
		/// </summary>
		void OnDialogShowAnimationEnd()
		{
			// リザルトが表示終了したらアニメーションを開始する
			// 両ゲージが同時アニメーションしちゃうので時間差をつける
			if( gameResult.clearRank != ClearRank.E ) {
				questClearLogo.StartAnimation(
					() => { StartAnimation(); }
				);
			}
			else {
				StartAnimation();
			}
		}

		#endregion
		#region PublicMethod

		/// <summary>
		/// リザルトの表示
		/// </summary>
		public void Show( Prirerex.DialogParent dlgparent, GameResult result, CharacterDataMaker maker, Game.SoundMaker sound )
		{
			HudSEPlayer.InitializeChildren( gameObject, sound );
			HudAnimatorEvent.InitializeChildren( gameObject, sound );

			remainTimeGauge.soundMaker = sound;
			gameResult = result;
			clearRankLogo.UpdateText( gameResult.stageInfo.remainTime1, gameResult.stageInfo.remainTime2 );
			remainTimeGauge.SetGameResult( result );
			// The box list is passed as an array copy of the result's treasure list.
			treasureBoxParent.SetTreasureBoxes( maker, gameResult.resultReward.treasureInfoList.ToArray() );
			dialog.Show( dlgparent );
		}

		/// <summary>
		/// リザルトを閉じる
		/// </summary>
		public void Hide()
		{
			onStartAnimation = null;
			onEndAnimation = null;
			dialog.HideAndDestroy();
		}

		/// <summary>
		/// 宝箱を開けるアニメーションの開始
		/// </summary>
		public void StartTreasureBoxOpenAnimation() {
			treasureBoxParent.OpenAllTreasureBoxes();
		}

		/// <summary>
		/// まだ閉じている宝箱があるかどうか
		/// </summary>
		public bool ExistsClosedTreasureBox() {
			return treasureBoxParent.ExistsClosedTreasureBox();
		}

		#region クリアランクゲージ関係

		/// <summary>
		/// クリアランクゲージアニメーションの開始
		/// </summary>
		void StartAnimation() {
			// onEndAnimation fires from the gauge's completion callback; onStartAnimation fires
			// right after the gauge starts.
			remainTimeGauge.StartAnimation(
				() => {
					// アニメーション終了
					if( onEndAnimation != null ) {
						onEndAnimation();
					}
				}
			);
			if( onStartAnimation != null ) {
				onStartAnimation();
			}
		}

		/// <summary>
		/// アニメーションのスキップ
		/// </summary>
		public void SkipAnimation() {
			// Does nothing once the gauge has finished, so the rank visuals are not applied twice.
			if( remainTimeGauge.nowAnimation == false ) {
				return;
			}
			remainTimeGauge.SkipAnimation();
			// Applies the final rank's boxes and visuals at once instead of waiting for the gauge
			// to report it.
			OnAnimationClearRank( gameResult.clearRank );
		}

		/// <summary>
		/// 表示中かどうか
		/// </summary>
		public bool nowAnimation {
			get { return remainTimeGauge.nowAnimation; }
		}

		#endregion

		#region 宝箱

		/// <summary>
		/// 開き途中の宝箱があるかどうか
		/// </summary>
		public bool ExistsOpeningTreasureBox() {
			return treasureBoxParent.ExistsOpeningTreasureBox();
		}

		/// <summary>
		/// 開き途中の宝箱をスキップする
		/// </summary>
		public void SkipOpeningTreasureBox() {
			treasureBoxParent.SkipOpeningTreasureBox();
		}
		
		#endregion

		/// <summary>
		/// クリアランクゲージアニメーション完了時
		/// </summary>
		void OnAnimationClearRank( ClearRank clearRank ) {
			// Rank S shows 3 boxes, A 2, B 1, and any other rank 0.
			int count = 0;
			if( clearRank == ClearRank.S ) {
				count = 3;
			}
			else if( clearRank == ClearRank.A ) {
				count = 2;
			}
			else if( clearRank == ClearRank.B ) {
				count = 1;
			}
			treasureBoxParent.SetShowTreasureBoxCount( count );
			clearRankLogo.SetClearRank( clearRank );
			clearRankMessage.SetClearRankView( gameResult, clearRank );
		}

		#endregion

		#region static

		/// <summary>
		/// インスタンスを作る
		/// </summary>
		public static ResultQuestClearDialog MakeQuestClearDialog()
		{
			UnityEngine.GameObject prefab = Prirerex.Util.ResourceInstantiate<UnityEngine.GameObject>( "ActionPart/Prefab/Dialog/Result/ResultQuestClearDialog" );
			return Prirerex.Util.GetComponent<ResultQuestClearDialog>( prefab );
		}
		
		#endregion
	}
}
