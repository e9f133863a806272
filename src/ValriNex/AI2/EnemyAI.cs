/*
 * Runs one enemy's AI from Start to End. Start builds an EnemyAIWork from the plug and way graph,
 * then adds a start state, a manual state and one think state under a root state node, and makes
 * the start state current. End tears all of this down again. The think state is chosen once per
 * Start, checking the boss attack type before the quest type. It is kept in thinkTask so that the
 * start state and SetAIMode can switch to it. Start must run before SetAIMode, and must run again
 * after End before the AI is used.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.AI2 {
	//================================================================================
	/// <summary>
	/// 敵AI情報
	/// </summary>
	public class EnemyAI : FigureAI
	{
	//====================================================================================
	//====================================================================================
		/// <summary>
		/// 思考タスクタイプ
		/// </summary>
		public EnemyAIState thinkTask { get; private set; }
	
		public EnemyAI() {
			stateRootNode = new StateRootNode();
		}
	
		public void Start(EnemyPlug plug, StageWayGraph sgw) {
			Log.Assert(!isStarted);
			isStarted = true;
	
			aiMode = AIMode.Auto;
			// ユニット情報取得
			enemyPlug = plug;
			// The work and enemyPlug must be set before the states below are built, because the
			// EnemyAIState constructor copies enemyAIWork and enemyPlug from this object.
			enemyAIWork = new EnemyAIWork(plug, sgw);
			enemyAIWork.Start();
	
			stateRootNode.AddChildNode(new StartEnemyAIState(this));
			stateRootNode.AddChildNode(new ManualEnemyAIState(this));
	
			// The boss attack type is checked before the quest type, so a boss in a Normal quest
			// still gets ThinkBossAIState.
			if (work.actionParamInfo.attackType == AttackType.EnemyBoss) {
				thinkTask = new ThinkBossAIState(this);
	
			} else if (Logic.status.questType == QuestType.Normal) {
				thinkTask = new ThinkEnemyAIState(this);
	
			} else if (Logic.status.questType == QuestType.Daily
					|| Logic.status.questType == QuestType.Boss) {
				thinkTask = new ThinkEnemyDailyQuestAIState(this);
	
			} else {
				Log.Error ();
			}
	
			stateRootNode.AddChildNode(thinkTask);
	
			// Only the start state is made current here; it switches to thinkTask itself once its
			// facing and wait are done.
			stateRootNode.GetChild<StartEnemyAIState>(true).SetCurrent(null);
		}
	
		public void End() {
			isStarted = false;
			enemyAIWork.End();
	
			isStarted = false;
			enemyPlug = null;
			enemyAIWork = null;
	
			stateRootNode.SetCurrent(null);
			stateRootNode.ClearAllChildNode();
	
			thinkTask = null;
		}
	
		/// <summary>
		/// 敵プラグ
		/// </summary>
		public EnemyPlug enemyPlug { get; private set; }
		/// <summary>
		/// ワークを参照
		/// </summary>
		public AIWork work {
			get {
				return enemyAIWork;
			}
		}
		/// <summary>
		/// 敵AI ワーク
		/// </summary>
		public EnemyAIWork enemyAIWork { get; private set; }
		/// <summary>
		/// ステートルートノード 敵AI
		/// </summary>
		public StateRootNode stateRootNode { get; private set; }
	
		/// <summary>
		/// 開始フラグ AIが開始している
		/// </summary>
		public bool isStarted { get; private set; }
	
		public AIMode aiMode { get; private set; }
		
		//================================================================================
		// 動作制御
		//================================================================================
		/// <summary>
		/// AIモード切替
		/// </summary>
		/// <param name="aimode">Aimode.</param>
		public void SetAIMode(AIMode aimode) {
			aiMode = aimode;
			switch (aimode) {
			case AIMode.NoMove: {
				stateRootNode.SetCurrent(null);
				break;
			}
			case AIMode.Manual: {
				// 受付
				stateRootNode.GetChild<ManualEnemyAIState>(true).SetCurrent(null);
				break;
			}
			case AIMode.Auto: {
				// Depends on the thinkTask set by Start; End sets it back to null.
				thinkTask.SetCurrent(null);
				break;
			}
			default: {
				Log.Error("不明なタイプ aimode:{0}", aimode);
				break;
			}
			}
		}
	}
}
