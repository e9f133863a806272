/*
 * Groups the result states for normal and daily quests. The constructor registers the child steps
 * they can reach, entry always starts at the clear state, and while it is active it shows the
 * result frame and the background for the quest type.
 */
namespace ValriNex.Result
{
	using Prirerex;
	
	/// <summary>
	/// 通常・デイリークエストステート.
	/// </summary>
	public class NormalDailyQuestState : StateNode
	{
		public NormalDailyQuestState( )
		{
			AddChildNode( new NormalDailyQuestClearState( ) );
			AddChildNode( new GeneralScoreState( ) );
			AddChildNode( new GeneralPrayerState( ) );
			AddChildNode( new LimitedQuestEventItemState( ) );
			AddChildNode( new YubaQuestState( ) );
		}
		
		public override StateNode OnForwardCurrentTask( StateTransitionInfo info )
		{
			return GetChild< NormalDailyQuestClearState >( );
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
