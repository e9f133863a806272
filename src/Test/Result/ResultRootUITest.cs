/*
 * Activates the result root, then starts a WaitTimerFrame with 5. When the timer's callback fires,
 * it shows the result frame with resultRootUIShowFlg.
 */
using UnityEngine;
using Prirerex;
using Test;

namespace Test.Result
{
	public class ResultRootUITest : TestCmp<ResultTest>
	{
		//===================================================================
		//
		//	MainStart
		//
		//===================================================================
		public override void MainStart()
		{
			m.resultRoot.gameObject.SetActive( true );
			
			waitTimer = new WaitTimerFrame();
			waitTimer.Start( 5, ( int _n ) => {
				m.resultRoot.resultFrame.Show( m.resultRootUIShowFlg );
			} );
		}

		//-------------------------------------------------------------
		//
		//	タイマー
		//
		//-------------------------------------------------------------
		WaitTimerFrame waitTimer;
	}
}
