/*
 * Debug screen with buttons that show the boss quest damage dialog, built from a boss game result,
 * and skip its animation.
 */
using UnityEngine;
using ValriNex.Result;
using Test;

namespace Test.Result
{
	public class BossQuestDamageDialogTest : TestCmp<ResultTest>
	{
		//===================================================================
		//
		//	MainStart
		//
		//===================================================================
		public override void MainStart()
		{
			m.debugGUI.AddLabel( "ボスダメージダイアログ" );
			m.debugGUI.AddButton( "表示", ShowDialog );
			m.debugGUI.AddButton( "スキップ", SkipAnimation );
		}
		
		//-------------------------------------------------------------
		//
		//	ダイアログ関連
		//
		//-------------------------------------------------------------
		ResultBossQuestDamageDialog damageDialog;
		
		void ShowDialog()
		{
			damageDialog = ResultBossQuestDamageDialog.MakeDialog();
			damageDialog.Show( m.dialogParent, m.param.MakeGameResultBoss(), m.soundMaker, m.characterDataMaker, OnEnd );
		}
		
		void SkipAnimation()
		{
			// Before the first Show there is no dialog, so the press is ignored.
			if( damageDialog == null ) { return; }

			damageDialog.SkipAnimation();
		}

		/// <summary>
		/// Passed to Show as the end callback; it does nothing.
		/// </summary>
		void OnEnd()
		{
		}
		
		void HideDialog()
		{
			if( damageDialog != null )
			{
				damageDialog.Hide();
				damageDialog = null;
			}
		}
	}
}
