/*
 * Opens a boss result by showing the damage dialog. The frame button reads Next when the boss
 * died, since a clear step follows, and OK otherwise.
 */
namespace ValriNex.Result
{
	using Prirerex;
	
	/// <summary>
	/// ボスクエストダメージステート.
	/// </summary>
	public class BossQuestDamageState : StateNode
	{
		/// <summary>
		/// ダメージダイアログ.
		/// </summary>
		ResultBossQuestDamageDialog damageDialog;
		/// <summary>
		/// ステート開始時.
		/// </summary>
		/// <param name="info"></param>
		public override void OnActive( StateTransitionInfo info )
		{
			if ( ResultContext.gameResult.bossDead == true )
			{
				ResultContext.root.resultFrame.SetButtonType( ResultFrame.ButtonType.Next );
			}
			else{
				ResultContext.root.resultFrame.SetButtonType( ResultFrame.ButtonType.OK );
			}
			
			ResultContext.root.resultFrame.SetButtonEnabled( true );
			ResultContext.root.resultFrame.onClickButton += OnClickButton;
			
			damageDialog = ResultBossQuestDamageDialog.MakeDialog( );
			damageDialog.Show( ResultContext.root.dialogParent, ResultContext.gameResult, ResultContext.soundMaker, ResultContext.characterDataMaker, null );
		}
		
		/// <summary>
		/// ステート終了時.
		/// </summary>
		/// <param name="info"></param>
		public override void OnDeactive( StateTransitionInfo info )
		{
			// The result frame is shared across states, so removing the handler here keeps a later
			// state's taps from also reaching this state.
			ResultContext.root.resultFrame.onClickButton -= OnClickButton;
			
			if ( damageDialog != null )
			{
				damageDialog.Hide( );
				damageDialog = null;
			}
		}
		
		/// <summary>
		/// ボタンがタップされた時.
		/// </summary>
		void OnClickButton( )
		{
			// A tap while the dialog is still animating only skips the animation. The next tap
			// goes to the clear state if the boss died, or straight to the score state otherwise.
			if ( damageDialog.nowAnimation == true )
			{
				damageDialog.SkipAnimation( );
				return;
			}
			
			if( ResultContext.gameResult.bossDead == true )
			{
				GetSibling< BossQuestClearState >( ).SetCurrent( null );
			}
			else
			{
				GetSibling< GeneralScoreState >( ).SetCurrent( null );
			}
		}
	}
}
