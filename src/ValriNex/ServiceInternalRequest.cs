/*
 * Handles requests made from inside the session: pausing and resuming logic time, handing the game
 * result to the end report, and ending the service. Initialize is called once per Ready, and Clear
 * during Service.Clear resets it so the next Ready can initialize again.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
	/// <summary>
	/// るーん内部のリクエスト
	/// </summary>
	public class ServiceInternalRequest
	{
		public bool			isInitialized		{ get; private set; }	// 初期化されているか

		public ServiceInternalRequest()
		{
			isInitialized = false;
		}



		public void Initialize()
		{
			Log.Assert( !isInitialized );
			isInitialized	= true;
		}


		public void Clear()
		{
			isInitialized	= false;
		}




		/// <summary>
		/// ゲームを一時停止する
		/// </summary>
		public void Pause()
		{
			Log.Assert( Service.serviceStatus == ServiceStatus.Game );

			Logic.logicTime.Pause();
		}




		/// <summary>
		/// ゲームを再開する
		/// </summary>
		public void Resume()
		{
			Log.Assert( Service.serviceStatus == ServiceStatus.Game );

			Logic.logicTime.Resume();
		}



		/// <summary>
		/// ゲーム終了レポートを開始する
		/// </summary>
		public void StartGameEndReport( System.Action end )
		{
			// Without a report callback, the carried-over and stage scores are summed into the
			// result reward and end runs at once. With one, animators are stopped and the callback
			// receives end.
			if ( Service.gameEndReport == null )
			{
				// うるスコはこのタイミングでMyDataにセットして問題ない
				UruSkullScore startScore	= Logic.status.startUruSkullScore;
				UruSkullScore stageScore	= Logic.status.stageScore.uruSkullScore;
				UruSkullScore score 		= UruSkullScore.ScoreSum( startScore, stageScore ); // 引き継ぎうる＋獲得したうる

				Logic.status.gameResult.resultReward.SetTotalUruSkullScore( score );

				if ( end != null ) end();
			}
			else
			{
				Log.Info( "ゲーム終了レポート開始" );
				Context.segment.DisableAnimators();	// 明示的に描画処理を止めておく
				Service.gameEndReport( Logic.status.gameResult, end );
			}

	
		}



		/// <summary>
		/// ゲームの終了処理を開始する
		/// </summary>
		public void ServiceEnd( ServiceResult result )
		{
			Log.Assert( Service.serviceStatus == ServiceStatus.Game );

			Pause();

			Service.serviceStatus	= ServiceStatus.End;
			
			//ゲーム処理からゲームシーン終了イベントをInvokeする
			Service.serviceResult	= result;

			// The result is stored before the event fires, so listeners can read
			// Service.serviceResult.
			Service.serviceEvent.InvokeServiceEnd();
		}
	} // ServiceInternalRequest
} // ValriNex
