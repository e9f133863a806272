/*
 * Starts and ends the result sequence. Start fills ResultContext, reserves and loads the prayer
 * resources, and after loading enters the state tree for the quest type. End runs the caller's end
 * action once, and Clear resets the tree and the context.
 */
namespace ValriNex.Result
{
	using System;
	using Prirerex;
	
	/// <summary>
	/// リザルト制御.
	/// </summary>
	public class ResultCtl
	{
		/// <summary>
		/// ステートルート.
		/// </summary>
		StateRootNode stateRootNode;
		/// <summary>
		/// CharacterDataMaker.
		/// </summary>
		CharacterDataMaker characterDataMaker;
		/// <summary>
		/// リザルト情報.
		/// </summary>
		GameResult gameResult;
		/// <summary>
		/// リザルト.
		/// </summary>
		ResultRoot hudResultRoot;
		/// <summary>
		/// 終了時処理.
		/// </summary>
		Action endAction;
		/// <summary>
		/// 終了済み.
		/// </summary>
		bool endFlg;
		
		public ResultCtl( )
		{
			endFlg = false;
			stateRootNode = new StateRootNode( );
			// These are the only two top-level trees; each one registers its own child steps.
			stateRootNode.AddChildNode( new NormalDailyQuestState( ) );
			stateRootNode.AddChildNode( new BossQuestState( ) );
		}
		
		/// <summary>
		/// リザルトを開始.
		/// </summary>
		/// <param name="resultroot"></param>
		/// <param name="maker"></param>
		/// <param name="soundmaker"></param>
		/// <param name="result"></param>
		/// <param name="endaction"></param>
		public void Start( ResultRoot resultroot, CharacterDataMaker maker,Game.SoundMaker soundmaker, GameResult result, Action endaction )
		{
			endFlg = false;
			endAction = endaction;
			
			ResultContext.Initialize( this, maker,soundmaker, resultroot, result );
			
			// もらえる予定の祈りをロード.
			foreach( var p in result.resultReward.GetDropPrayerInfoList( ) )
			{
				// Each dropped prayer is reserved before StartLoad so that its resources are part
				// of that load.
				maker.ReservePrayer( p.prayerResourceInfo );
			}
			
			maker.StartLoad( delegate( )
			{
				// States are entered only from the load callback, so no result dialog appears
				// before the reserved data is loaded. Any other quest type only logs an error.
				if ( result.questType == QuestType.Normal || result.questType == QuestType.Daily )
				{
					stateRootNode.GetChild< NormalDailyQuestState >( ).SetCurrent( null );
				}
				else if ( result.questType == QuestType.Boss )
				{
					stateRootNode.GetChild< BossQuestState >( ).SetCurrent( null );
				}
				else
				{
					Log.Error( "不明なタイプ:{0}", result.questType );
				}
			} );
		}
		
		/// <summary>
		/// リザルトを終了.
		/// </summary>
		public void End( )
		{
			// endFlg turns repeated End calls into no-ops until Start or Clear resets it.
			if ( endFlg == true ) return;
			if ( ResultContext.characterDataMaker != null )
			{
				ResultContext.characterDataMaker.LoadCancel( );
			}
			
			endFlg = true;
			
			if ( endAction != null )
			{
				// The action is taken out and cleared before it runs, so it runs at most once, and
				// a Start called from inside it keeps its new end action.
				Action temp = endAction;
				endAction = null;
				temp( );
			}
		}
		
		/// <summary>
		/// クリア.
		/// </summary>
		public void Clear( )
		{
			endFlg = false;
			endAction = null;
			stateRootNode.SetCurrent( null );
			ResultContext.Clear( );
		}
	}
}
