/*
 * Records why a session ended: a game end carries Logic's game result, which must not be null,
 * while a debug restart carries none.
 */
using UnityEngine;

namespace ValriNex
{
	/// <summary>
	/// ゲームの処理結果
	/// </summary>
	public class ServiceResult
	{
		public enum EndReason
		{
			GameEnd,		//	ゲーム終了
			DebugRestart,	//	デバッグリスタート
		}


		public EndReason	endReason	{ get; private set; }	//	理由
		public GameResult	gameResult	{ get; private set; }	//	ゲーム結果


		public ServiceResult()
		{
		}


		public void SetGameEnd()
		{
			endReason	= EndReason.GameEnd;
			
			Prirerex.Log.Assert( Logic.status.gameResult != null );
			
			gameResult	= Logic.status.gameResult;
		}


		public void SetDebugRestart()
		{
			endReason	= EndReason.DebugRestart;
			gameResult	= null;
		}

	} // ServiceResult
} // ValriNex
