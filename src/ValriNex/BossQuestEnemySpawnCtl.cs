/*
 * Spawns the boss in a boss quest: Ready preloads the boss enemy and subscribes to the
 * countdown-start event, whose handler asks Logic.request for the boss and raises the need-spawn
 * event with it. Every entry point first checks the quest type and does nothing for other quests.
 */
using Prirerex;
using ValriNex;

namespace ValriNex
{
	public class BossQuestEnemySpawnCtl : Ctl
	{
	    public BossQuestEnemySpawnCtl()
	    {
	    }
		
	    public override void Ready()
	    {
	        if (!IsBossQuest())
	        {
	            return;
	        }
	        // boss出現時には使われるのでロードしておく
            if (Logic.status.startBossInfo != null)
            {
    			Logic.request.EnemyPreLoad(Logic.status.startBossInfo.enemyID);		        
            }

	        // バトル開始でボス生成
			Logic.logicEvent.onStartRemainTimeCountDown += this.OnStartRemainTimeCountDown;
	    }

	    public override void End()
	    {
	        if (!IsBossQuest())
	        {
	            return;
	        }
			// Unsubscribing is skipped if the quest type changed after Ready, so the type must
			// match at both calls.
			Logic.logicEvent.onStartRemainTimeCountDown -= this.OnStartRemainTimeCountDown;
	    }
		
		private void OnStartRemainTimeCountDown()
		{
	        if (!IsBossQuest())
	        {
	            return;
	        }
            EnemyInfo bossInfo = Logic.request.AddBoss();
			Logic.logicEvent.InvokeNeedSpawnEnemy(bossInfo);
		}
		
	    private bool IsBossQuest()
	    {
            return Logic.status.questType == QuestType.Boss;
	    }
	}
}
