/*
 * Groups the result states for a boss quest. Its constructor registers the child steps, entry
 * always starts at the damage state, and while it is active it shows the result frame and the
 * background for the quest type.
 */
namespace ValriNex.Result
{
	using Prirerex;
	
	/// <summary>
	/// ボスクエストステート.
	/// </summary>
	public class BossQuestState : StateNode
	{
		public BossQuestState( )
		{
			AddChildNode( new BossQuestDamageState( ) );
			AddChildNode( new BossQuestClearState( ) );
			AddChildNode( new GeneralScoreState( ) );
			AddChildNode( new GeneralPrayerState( ) );
			AddChildNode( new LimitedQuestEventItemState( ) );
		}
		
		public override StateNode OnForwardCurrentTask( StateTransitionInfo info )
		{
			return GetChild< BossQuestDamageState >( );
		}
		
		public override void OnActive( StateTransitionInfo info )
		{
			ResultContext.root.resultFrame.Show( true );
			ResultContext.root.resultBG.Show( ResultContext.gameResult.questType );
		}
		
		public override void OnDeactive( StateTransitionInfo info )
		{
			ResultContext.root.resultFrame.Show( false );
			ResultContext.root.resultBG.Hide( );
		}
	}
}
