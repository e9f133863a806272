/*
 * Starts an action-part Service session from the host's settings, either with the Play button or
 * at once when serviceAutoPlayFlg is set. ServicePlay clears and reinitializes ActionTableUtil.
 * Its callback builds stage and party info and calls Service.Ready, whose own callback calls
 * Service.Start. At game end, OnGameEndReport fills debug reward data and calls end only after a
 * one-second wait, standing in for a server round trip. OnServiceEnd then clears the Service.
 */
using UnityEngine;
using Prirerex;
using ValriNex;

namespace Test.SmallS
{
	// サービス呼び出しボタン
	public class ServicePlayButton : TestCmp<SmallStageTest>
	{
		// ====================
		// メンバー
		// ====================
		
		WaitTimerSecond waitTimer;

		
		// ====================
		// 動作
		// ====================

		public override void MainStart()
		{
			// Created before the possible auto-play call below, because OnGameEndReport uses it
			// when the game ends.
			waitTimer = new WaitTimerSecond();
			
			// サービス開始ボタンの生成
			m.debugGUI.AddLabel("ServicePlayButton");
			m.debugGUI.AddButton("Play", ServicePlay);
			m.debugGUI.AddButton("Clear", ()=>
			{
				Service.Clear();
			});
			
			if( m.serviceAutoPlayFlg )
			{
				ServicePlay();
			}
		}
		
		// サービス開始
		void ServicePlay()
		{
			// Only starts from the Wait status, so presses during a running session are ignored.
			if( Service.serviceStatus != ServiceStatus.Wait ) { return; }
			
			// コライダー配置禁止エリアの事前初期化
			ActionTableUtil.Clear();
			ActionTableUtil.Initialize
			(
				()=>
				{
					// サービスに渡す情報の生成
					Service.serviceDebugOption.SetDebugKeyType(m.debugKeyType);
					Service.serviceEvent.onServiceEnd += OnServiceEnd;
					
					// ステージ情報の生成
					StageInfo stageInfo = m.gameData.MakeStageInfo(m.stageID);
					stageInfo.SetCandidatePrayerInfo(m.MakePrayerCandidateList());
					
					
					// パーティ情報の生成
					PartyInfo partyInfo = m.gameData.MakePartyInfo(m.partyID);
					
					// ==============================
					// アクションパート開始
					// ==============================
					Service.Ready
					(
						gameObject,
						stageInfo,
						partyInfo,
						1,
						m.prayerDropRate,
						OnGameEndReport,
						new UruSkullScore(),
						null,
						null,
						()=>
						{
							Service.Start();
						}
					);
				}
			);
		}

		// [ゲーム終了時の通信処理] ゲームが終わったときに呼ばれる
		void OnGameEndReport( GameResult result, System.Action end )
		{
			Log.Info( "通信開始...");

			foreach( FighterInfo info in result.afterFighterInfoList )
			{
			}
			
			// サーバーから送られるデータを設定
			result.resultReward.SetStageUruSkullAndTreasureForDebug
			(
				result.stageScore.uruSkullScore,
				m.MakeTreasureInfoList()
			);

			// The one-second delay before end() mimics the time a server response would take.
			waitTimer.Start
			(
				1.0f,
				(n)=>
				{
					Log.Info( "通信終了...");
					end();
				}
			);
		}

		void OnServiceEnd()
		{
			Service.Clear();
		}
	}
}
