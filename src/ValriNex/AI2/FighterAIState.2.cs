/*
 * Drives each fighter's AI through a tree of behaviour states and picks its targets with weighting
 * helpers. ThinkFighterAIState re-runs a decision on each repeat tick. It refreshes RockWeight,
 * SkullTowerWeight and the enemy weight, then picks, in priority order, an enemy lock-on, a rock,
 * a skull tower or a quest-type move, and switches child states with SetCurrent. Under
 * LockOnEnemyAIState the children cycle wait, approach, attack and wait again, each handing over
 * from a job end callback or a repeat tick. The approach and watch states give every
 * wrkNeighborhood entry an approachValue score and move toward the best one. Other fighters'
 * FighterAIWork fields feed into these scores and into the weights, so one fighter's choice
 * depends on the others'.
 */
using System;
using System.Linq;
using Prirerex;
using UnityEngine;
using System.Collections.Generic;

namespace ValriNex.AI2
{
	// 追ってくる石の接近
	public class WatchCrashItemAIState : FighterAIState
	{
		/// <summary>
		/// Started with 0.1 in OnActive and cleared in OnDeactive; its callback re-plans the move
		/// on every firing.
		/// </summary>
		private LogicRepeatTimer	repeatTimer;
		private AIMoveLoop			moveLoop;
        
        public WatchCrashItemAIState(FighterAI ai):base(ai)
        {
			moveLoop = new AIMoveLoop(work);
			repeatTimer = new LogicRepeatTimer();
        }
		
		public override void OnActive(StateTransitionInfo info)
		{
			// The caller must choose the lock-on item before activating; ThinkFighterAIState
			// writes lockOnCrashItemPlug just before switching state.
			Log.Assert(work.lockOnCrashItemPlug != null);
			repeatTimer.Start (0.1f, (_n) => {
				OnRepeatMove();
			});
		}
		
		public override void OnDeactive(StateTransitionInfo info)
		{	
			repeatTimer.Clear();
			moveLoop.Clear();
		}
		
		void OnRepeatMove()
		{
			WayPoint w;
			
			// The best point is re-scored on every tick, so the destination follows the item's
			// waypoint. A null result (no own pin, no item waypoint or an empty neighborhood)
			// leaves any running move as it is.
			w = FindApproachPoint();
			if(w == null){
				return;
			}
			
			// When the draw returns 0, this tick leaves the move untouched. Otherwise the loop
			// restarts only if it is idle or heading elsewhere, so an unchanged best point does
			// not reset the path.
			if(ActionUtil.RandomRangeInt(0,30) != 0){
				if(!(moveLoop.isStarted && moveLoop.targetWayPoint == w)){
					moveLoop.Clear();
					moveLoop.Start(w);
				}
			};
		}
		
		// 移動先のウェイポイントを探す
		WayPoint FindApproachPoint()
		{
			WayPoint pinWayPoint;
			WayPoint targetWayPoint;		// 接近先
			
			// 戦いの準備が整っていない
			pinWayPoint = work.wrkPinWayPoint;
			targetWayPoint = work.lockOnCrashItemWayPoint;
			if(pinWayPoint == null || targetWayPoint == null || work.wrkNeighborhood.Count <= 0){
				return null;
			}
			
			// 近接点に近づくほど評価が下がる
			foreach(var i in work.wrkNeighborhood){
				// Every score is reset here to a base cost of a quarter of the distance from the
				// fighter's own pin. For example, fromPinDistance 4 gives -1, so nearer points
				// start higher.
				i.approachValue = -i.fromPinDistance * 0.25f;
			}
			
			var pos = targetWayPoint.position;
			
			// 攻撃可能判定
			var dmin = work.actionParamInfo.aiAttackDistanceMin;
			var dmax = work.actionParamInfo.aiAttackDistanceMax;
			// Only points that pass IsAttackablePoint get the distance bonus. The others keep just
			// the base cost, whereas the enemy approach also subtracts 10 from them.
			foreach(var i in work.wrkNeighborhood){
				var d = (i.wayPoint.position - pos).magnitude;
				if(IsAttackablePoint(d, i.wayPoint, dmin, dmax)){
					i.approachValue += Slope.AttackDistanceSlope2(d, dmin, dmax, 0.1f, 0.5f) * 3.0f;
				}
			}
			
			// 自分以外のポストに近いと評価が下がる
			foreach(FighterPlug f in PlugCtl.Get().fighterPlugSet){
				WayPoint w;
				
				if(f == fighterPlug){
					continue;
				}
				
				// Fighters whose pin is not in this neighborhood add nothing. For each one found,
				// every point gets Slope.AroundNegativeSlope(distance to that pin, 3) times 4
				// added.
				w = FigurePinInNeighborhood(f);
				if(w == null){
					continue;
				}
				
				// 他のポストのフィギュアに近づくほど値が下がる
				foreach(var i in work.wrkNeighborhood){
					var d = (w.position - i.wayPoint.position).magnitude;
					i.approachValue += Slope.AroundNegativeSlope(d, 3.0f) * 4.0f;
				}
			}
			
			// 一番評価の高いウェイポイントを返す
			var best = work.wrkNeighborhood[0];
			foreach(var i in work.wrkNeighborhood){
				if(i.approachValue > best.approachValue){
					best = i;
				}
			}
			
			return best.wayPoint;
		}
		
		// 攻撃できる位置かどうか
		bool IsAttackablePoint(float dist, WayPoint w, float dmin, float dmax)
		{
			// Sword, Bow and Magic share the same test here; any other type logs an error and
			// counts as not attackable.
			switch(fighterPlug.fighterInfo.actionParamInfo.attackType){
			case AttackType.Sword:
			case AttackType.Bow:
			case AttackType.Magic:
				return IsAttackablePointNormal(dist,w,dmin,dmax);
			default:
				Log.Error("不明なタイプ {0}",fighterPlug.fighterInfo.actionParamInfo.attackType);
				break;
			}
			
			return false;
		}
		
		// 攻撃できる位置かどうか
		bool IsAttackablePointNormal(float dist, WayPoint w, float dmin, float dmax)
		{
			// A point qualifies when it is within dmax of the item, stands on ground, and Raycast
			// toward the item's waypoint on the ground layer returns false.
			if(dist > dmax){
				return false;
			}
			if(!w.HitFigureWhereType(FigureWhereType.Ground)){
				return false;
			}
			if(w.Raycast(work.lockOnCrashItemWayPoint,1 << ActionLayer.actionGroundLayer)){
				return false;
			}
			
			return true;
		}
	}
	
	// 対戦者に接近
	public class ApproachToEnemyAIState : FighterAIState
	{
		private LogicRepeatTimer	repeatTimer;
		private AIMoveLoop			moveLoop;
		/// <summary>
		/// For example, starting from 1.0, thirty ToAttack calls that find the fighter at its pin
		/// but out of range lower the scale to 0.7, which shrinks the scored attack band.
		/// </summary>
		private float				attackDistanceScaling;		// 攻撃距離設定の倍率。近づきすぎて移動できなかった場合の対処。
        
        public ApproachToEnemyAIState(FighterAI ai):base(ai)
        {
			moveLoop = new AIMoveLoop(work);
			repeatTimer = new LogicRepeatTimer();
        }
		
		public override void OnActive(StateTransitionInfo info)
		{
			Log.Assert(work.lockOnEnemyPlug != null);
			Log.Assert(work.lockOnEnemyPlug != null);
			repeatTimer.Start (0.1f, (_n) => {
				OnRepeatMove();
			});
			attackDistanceScaling = 1.0f;
		}
		
		public override void OnDeactive(StateTransitionInfo info)
		{
			repeatTimer.Clear();
			moveLoop.Clear();
		}
		
		void OnRepeatMove()
		{
			// 移動先探す
			work.approachWayPoint = FindApproachPoint();
			if(work.approachWayPoint == null){
				return;
			}
			
			// 攻撃に移行。
			if(ToAttack(work.approachWayPoint)){
				return;
			}
			
			if(ActionUtil.RandomRangeInt(0,30) != 0){
				// 次の移動先を決める
				if(!(moveLoop.isStarted && moveLoop.targetWayPoint == work.approachWayPoint)){
					moveLoop.Clear();
					moveLoop.Start(work.approachWayPoint);
				}
			};
		}
		
		// 攻撃に移行するかどうか
		bool ToAttack(WayPoint target)
		{
			// The fighter is not yet at its chosen point, so the scale creeps back toward 1 by
			// 0.01 on each call.
			if(target != work.wrkPinWayPoint){
				// 攻撃距離の倍率を上げる。
				attackDistanceScaling = Util.Clamp(attackDistanceScaling + 0.01f, 0f, 1f);
				return false;
			}
			// Range here uses body positions and the unscaled aiAttackDistanceMax. Lowering the
			// scale shrinks dmin and dmax in FindApproachPoint, so later ticks favour points
			// nearer the enemy.
			if(work.actionParamInfo.aiAttackDistanceMax <= (fighterPlug.bodyPosition - work.lockOnEnemyPlug.figure.bodyPosition).magnitude){
				// 攻撃距離の倍率を下げる。
				attackDistanceScaling = Util.Clamp(attackDistanceScaling - 0.01f, 0f, 1f);
				return false;
			}
			this.GetSibling<AttackToEnemyAIState>(true).SetCurrent(null);
			return true;
		}
		
		// 移動先のウェイポイントを探す
		WayPoint FindApproachPoint()
		{
			WayPoint pinWayPoint;
			WayPoint targetWayPoint;		// 接近先
			
			// 戦いの準備が整っていない
			pinWayPoint = work.wrkPinWayPoint;
			targetWayPoint = work.lockOnEnemyPinWayPoint;
			if(pinWayPoint == null || targetWayPoint == null || work.wrkNeighborhood.Count <= 0){
				return null;
			}
			
			// 近接点に近づくほど評価が下がる
			foreach(var i in work.wrkNeighborhood){
				i.approachValue = -i.fromPinDistance * 0.25f;
			}
			
			var pos = targetWayPoint.position;
			var pinPos = pinWayPoint.position;
			
			// 攻撃可能判定
			var dmin = work.actionParamInfo.aiAttackDistanceMin * attackDistanceScaling;
			var dmax = work.actionParamInfo.aiAttackDistanceMax * attackDistanceScaling;
			foreach(var i in work.wrkNeighborhood){
				var d = (i.wayPoint.position - pos).magnitude;
				if(IsAttackablePoint(d, i.wayPoint, dmin, dmax)){
					i.approachValue += Slope.AttackDistanceSlope2(d, dmin, dmax, 0.1f, 0.5f) * 3.0f;
				}else{
					// Unattackable points take a flat -10, so they lose to attackable points
					// unless the other terms make up more than 10.
					i.approachValue -= 10.0f;
				}
			}
			
			// 敵を攻撃できる向きにいることを優先。向きダメならなるべくめり込まないようにしておこう。
			var facing = ActionUtil.Vector2ToFacing(pos, pinPos, work.lockOnEnemyPlug.figure.facing, 0.01f);
			foreach(var i in work.wrkNeighborhood){
				if(i.wayPoint == targetWayPoint){
					continue;
				}
				if(ActionUtil.Vector2ToFacing(pos, i.wayPoint.position, Facing.L, 0.01f) != facing){
					i.approachValue -= 5.0f;
				}
			}
			
			// 他のプレイヤーに近づく
			foreach(EnemyPlug e in PlugCtl.Get().enemyPlugSet){
				WayPoint w;
				w = FigurePinInNeighborhood(e);
				if(w == null){
					continue;
				}
				foreach(var i in work.wrkNeighborhood){
					var d = (w.position - i.wayPoint.position).magnitude;
					i.approachValue += Slope.AroundNegativeSlope(d,2) * 5.0f;
				}
			}
			
			// 自分以外のポストに近いと評価が下がる。
			foreach(FighterPlug f in PlugCtl.Get().fighterPlugSet){
				if(f == fighterPlug){
					continue;
				}
				// This reads other fighters' approachWayPoint, which each writes in its own
				// OnRepeatMove. It is null while they are not approaching, because
				// LockOnEnemyAIState clears it on activate and deactivate.
				if(f.fighterAI.fighterAIWork.approachWayPoint == null){
					continue;
				}
				// 他のプレイヤーの移動先に近づくと、マイナス
				var ww = f.fighterAI.fighterAIWork.approachWayPoint.position;
				foreach(var i in work.wrkNeighborhood){
					var d = (ww - i.wayPoint.position).magnitude;
					i.approachValue += Slope.AroundNegativeSlope(d, 2.5f) * 5.0f;
				}
			}
			
			// 一番評価の高いウェイポイントを返す
			var best = work.wrkNeighborhood[0];
			foreach(var i in work.wrkNeighborhood){
				if(i.approachValue > best.approachValue){
					best = i;
				}
			}
			
			return best.wayPoint;
		}
		
		// 攻撃できる位置かどうか
		bool IsAttackablePoint(float dist, WayPoint w, float dmin, float dmax)
		{
			// When a spawn move range is set, points outside it are never attackable, whatever the
			// attack type.
			if(work.enemySpawnParam != null && !work.enemySpawnParam.InMoveRangePosition(w.position)){
				return false;
			}
			
			switch(fighterPlug.fighterInfo.actionParamInfo.attackType){
			case AttackType.Sword:
			case AttackType.Bow:
				return IsAttackablePointNormal(dist,w,dmin,dmax);
			case AttackType.Magic:
				// Magic skips the ground-layer line check that Sword and Bow require.
				return IsAttackablePointMagic(dist,w,dmin,dmax);
			default:
				Log.Error("不明なタイプ {0}",fighterPlug.fighterInfo.actionParamInfo.attackType);
				break;
			}
			
			return false;
		}
		
		// 攻撃できる位置かどうか
		bool IsAttackablePointNormal(float dist, WayPoint w, float dmin, float dmax)
		{
			if(dist > dmax){
				return false;
			}
			if(!w.HitFigureWhereType(FigureWhereType.Ground)){
				return false;
			}
			if(w.Raycast(work.lockOnEnemyPinWayPoint,1 << ActionLayer.actionGroundLayer)){
				return false;
			}
			
			return true;
		}
		
		// 攻撃できる位置かどうか
		bool IsAttackablePointMagic(float dist, WayPoint w, float dmin, float dmax)
		{
			if(dist > dmax){
				return false;
			}
			if(!w.HitFigureWhereType(FigureWhereType.Ground)){
				return false;
			}
			return true;
		}
	}

	// 対戦者に攻撃
	public class AttackToEnemyAIState : FighterAIState
	{
		private JobLinear		jobLinear;

        public AttackToEnemyAIState(FighterAI ai):base(ai)
        {
			jobLinear = new JobLinear();
        }
		
		public override void OnActive(StateTransitionInfo info)
		{
			Log.Assert(work.lockOnEnemyPlug != null);
			
			// The queue is cleared first so that jobs from an earlier activation cannot run ahead
			// of the new ones.
			jobLinear.Clear();
			switch(fighterPlug.fighterInfo.actionParamInfo.attackType){
			case AttackType.Sword:
			case AttackType.Bow:
			case AttackType.Magic:
				AttackAndWait();
				break;
			default:
				Log.Error("type:{0}",fighterPlug.fighterInfo.actionParamInfo.attackType);
				return;
			}
			
			// Once the queued job finishes, control goes to WaitToEnemyAIState, which closes the
			// wait, approach and attack cycle.
			jobLinear.endCallback = ()=>{
				this.GetSibling<WaitToEnemyAIState>(true).SetCurrent(null);
			};
			
			jobLinear.Start();
		}
		
		public override void OnDeactive(StateTransitionInfo info)
		{
			jobLinear.Clear();
		}
		
		// 好きなだけ攻撃する。
		void AttackAndWait()
		{
			// まだ他の処理が残っている。
			if(!work.figure.attackExecutable){
				jobLinear.Add(new JobLogicWaitSecond(0.05f));
				return;
			}
			
			// 対戦者がいない
			if(!work.lockOnEnemyPlug.isActive){
				jobLinear.Add(new JobLogicWaitSecond(0.05f));
				return;
			}
			
			// This is reached only when the figure can attack and the enemy is active. Each failed
			// check above queues a single 0.05 wait, so the end callback then returns to waiting
			// without attacking.
			var ai = Logic.request.StartFighterAttack(fighterPlug.fighterInfo);
			if(ai == null){
				jobLinear.Add(new JobLogicWaitSecond(0.05f));
				return;
			}
			
			var aai = new AttackActionInfo();
			aai.SetAttackFigure(fighterPlug.figure,ai,work.lockOnEnemyPlug.figure);
			work.figure.Attack(aai);
			
			// The repeat polls at 0.05 and calls EndRepeat once the figure's action state is no
			// longer Attack, which lets jobLinear finish.
			var repeat = new JobLogicRepeatAction(0.05f,-1);
			repeat.repeatAction = ()=>{
				// おわった
				if(work.figureActionController.figureActionStateType != FigureActionStateType.Attack){
					repeat.EndRepeat();
				}
			};
			jobLinear.Add(repeat);
		}
	}
	
	// 対戦者ロック
	public class LockOnEnemyAIState : FighterAIState
	{
		private AttackToEnemyAIState	attackToEnemy;
		private WaitToEnemyAIState		waitToEnemy;
		private ApproachToEnemyAIState	approachToEnemy;
		
        public LockOnEnemyAIState(FighterAI ai):base(ai)
        {
			attackToEnemy = new AttackToEnemyAIState(ai);
			approachToEnemy = new ApproachToEnemyAIState(ai);
			waitToEnemy = new WaitToEnemyAIState(ai);
			
			// These are registered as child states; OnActive always enters the cycle through
			// waitToEnemy.
			AddChildNode(waitToEnemy);
			AddChildNode(attackToEnemy);
			AddChildNode(approachToEnemy);
        }
		
		public override void OnActive(StateTransitionInfo info)
		{
			Log.Assert(work.lockOnEnemyPlug != null);
			// attackReady stays true for the whole lock-on, across all three children, and
			// OnDeactive clears it.
			fighterPlug.fighterFigure.attackReady = true;
			// It is cleared so other fighters do not steer away from a stale destination left by
			// an earlier lock-on.
			work.approachWayPoint = null;
			
			// コールバック
			work.fighterAI.InvokeLockOnEnemy(work.lockOnEnemyPlug);
			
			waitToEnemy.SetCurrent(null);
		}
		
		public override void OnDeactive(StateTransitionInfo info)
		{
			fighterPlug.fighterFigure.attackReady = false;
			work.approachWayPoint = null;
			// Because this field is nulled here, ThinkFighterAIState assigns a new enemy only
			// after calling SetCurrent.
			work.lockOnEnemyPlug = null;
			// The spawn move range is set by the think state when it locks on in Daily/Boss
			// quests. It is cleared when the lock-on ends, not when the approach hands over to
			// the attack, so that a later lock-on in another quest type is not limited by it.
			work.enemySpawnParam = null;
			
			// コールバック
			work.fighterAI.InvokeLockOnEnemy(null);
		}
	}
	
	// 対戦者待機
	public class WaitToEnemyAIState : FighterAIState
	{
		private JobLinear		jobLinear;
		
		public WaitToEnemyAIState(FighterAI _ai):base(_ai)
		{
			jobLinear = new JobLinear();
		}
		
		public override void OnActive(StateTransitionInfo info)
		{
			Log.Assert(work.lockOnEnemyPlug != null);
			
			jobLinear.Clear();
			// When Random.value is below 0.5, the fighter first watches the enemy for 0.5 before
			// the ready job runs.
			if(UnityEngine.Random.value < 0.5f){
				jobLinear.Add(MakeAttackWatchJob());
			}
			jobLinear.Add(MakeAttackReadyJob());
			jobLinear.endCallback = ()=>{
				this.GetSibling<ApproachToEnemyAIState>(true).SetCurrent(null);
			};
			
			jobLinear.Start();
		}
		
		public override void OnDeactive(StateTransitionInfo info)
		{
			jobLinear.Clear();
			// Reset here in case the watch job was cleared before its closing action ran.
			work.figure.attackWatch = false;
		}
		
		// しばらく敵を見る
		Job MakeAttackWatchJob()
		{
			var job = new JobLinear();
			job.Add(new JobAction(()=>{
				// 敵の方を向く
				work.figure.attackWatch = true;
			}));
			job.Add(new JobLogicWaitSecond(0.5f));
			job.Add(new JobAction(()=>{
				work.figure.attackWatch = false;
			}));
			return job;
		}
		
		// 攻撃可能状態になるまで待つ
		Job MakeAttackReadyJob()
		{
			var job = new JobLinear();
			
			// 移動完了するまで待つ
			var jobfacing = new JobWaitAction();
			// The facing is computed when this action runs, from the figure's body toward the
			// enemy's body. The job keeps waiting until AIFacing's completion callback calls
			// EndWait.
			jobfacing.action = ()=>{
				var f = ActionUtil.Vector3ToFacing(work.figure.bodyPosition,work.lockOnEnemyPlug.bodyPosition,work.figure.facing,0.01f);
				var aifacing = new AIFacing(work);
				aifacing.Start(f,()=>{
					jobfacing.EndWait();
				});
			};
			job.Add(jobfacing);

			// 敵の方を向いて、ちょっと余韻。
			job.Add(new JobLogicWaitSecond(ActionUtil.RandomRangeFloat(0.2f,1.0f)));
			
			return job;
		}
	}

	// 陣地周辺の移動
	public class MoveAroundFighterAIState : FighterAIState
	{
		private AIMoveLoop		aiMoveLoop;
		private AIFacing		aiFacing;
		private LogicRepeatTimer repeatTimer;
		private LogicWaitTimer	pauseWaitTimer;

        public MoveAroundFighterAIState(FighterAI _ai):base(_ai)
        {
			aiMoveLoop = new AIMoveLoop(work);        
			aiFacing = new AIFacing(work);        
			repeatTimer = new LogicRepeatTimer();        
			pauseWaitTimer = new LogicWaitTimer();        
        }
		
		public override void OnActive(StateTransitionInfo info)
		{
			Log.Assert(work.moveAroundRange != null,"移動範囲指定がありません");		// 詰んだ
			// attackReady is set only in Daily and Boss quests, but OnDeactive clears it whatever
			// the quest type.
			if(Logic.status.questType == QuestType.Daily || Logic.status.questType == QuestType.Boss){
				work.figure.attackReady = true;
			}
			
			repeatTimer.Start (0.1f, OnRepeat);
		}
		
		public override void OnDeactive(StateTransitionInfo info)
		{
			work.figure.attackReady = false;
			work.moveAroundRange = null;
			aiMoveLoop.Clear();
			aiFacing.Clear();
			repeatTimer.Clear();
			pauseWaitTimer.Clear();
			work.moveAroundRange = null;
		}
		
		// 定期的に呼ばれる。追跡相手を変更するときはここ
		void OnRepeat(int n)
		{
			if(work.wrkPinWayPoint == null){
				return;
			}
			
			// On arrival, the move loop and repeat timer stop and the figure turns right in Boss
			// or left in Daily. After a random 0 to 3 pause, MoveRestart resumes both.
			if(work.wrkPinWayPoint == aiMoveLoop.targetWayPoint){
				// 移動先の対象にいる。数秒待って、次の場所に行く
				aiMoveLoop.PauseAndClear();
				repeatTimer.Clear();
				pauseWaitTimer.Clear();
				if(Logic.status.questType == QuestType.Boss){
					aiFacing.Start(Facing.R,null);
				}else if(Logic.status.questType == QuestType.Daily){
					aiFacing.Start(Facing.L,null);
				}
				pauseWaitTimer.Start(ActionUtil.RandomRangeFloat(0,3),(_n)=>{
					MoveRestart();
				});
			}else if(aiMoveLoop.isStarted){
				// 移動中。必要に応じて。範囲外であれば、パスを取りやめて、次の場所をきめる。
				if(!InRangeAndEnableType(aiMoveLoop.targetWayPoint)){
					MoveRestart();
				}
			}else{
				// 移動が止まっている。リスタートだ。
				MoveRestart();
			}
		}
		
		void MoveRestart()
		{
			aiFacing.Clear();
			// The repeat timer is restarted only when its Count is zero or less, because the
			// arrival branch of OnRepeat clears it.
			if(repeatTimer.Count <= 0){
				repeatTimer.Start(0.1f,OnRepeat);
			}
			var w = FindNewMoveWayPoint();
			if(w != null){
				aiMoveLoop.Clear();
				aiMoveLoop.Start(w);
			}
		}
		
		public WayPoint FindNewMoveWayPoint()
		{
			// The query is lazy, so Count and ElementAt each re-run InRangeAndEnableType over the
			// neighborhood.
			var list = work.wrkNeighborhood.Where(_info => InRangeAndEnableType(_info.wayPoint));
			int cnt = list.Count();
			if(cnt <= 0){
				Log.Warning("fighterPlace:{0} 移動可能な点が見つからない。",fighterPlace,cnt);
				// With no valid point, this falls back to moveRange1's waypoint without running
				// the range or ground checks on it.
				return work.moveAroundRange.moveRange1.wayPoint;
			}
			
			var r = ActionUtil.RandomRangeInt(0,cnt-1);
			var info = list.ElementAt(r);
			Log.Assert(info != null);
			return info.wayPoint;
		}

		// 移動可能で移動範囲内？
		public bool InRangeAndEnableType(WayPoint p)
		{
			if(!work.moveAroundRange.InMoveRangePosition(p.position)){
				return false;
			}
			if(!p.HitFigureWhereType(FigureWhereType.Ground)){
				return false;
			}
			return true;
		}
	}

	// 移動
	public class MoveFighterAIState : FighterAIState
	{
		private LogicRepeatTimer repeatTimer;
		private AIMoveLoop		aiMoveLoop;
		private AIStuckCheck	aiStuckCheck;
		
        public MoveFighterAIState(FighterAI ai):base(ai)
        {
			repeatTimer = new LogicRepeatTimer();
			aiStuckCheck = new AIStuckCheck(work);
			aiMoveLoop = new AIMoveLoop(work);
        }
		
		public override void OnActive(StateTransitionInfo info)
		{
			Log.Assert(work.moveWayPoint != null);
			// Both stuck values start from zero on each activation. OnRepeat then copies the
			// checker's progress time into work for other code to read.
			aiStuckCheck.Start();
			work.moveStuckProgressTime = 0;
			aiMoveLoop.Start(work.moveWayPoint);
			repeatTimer.Start (0.1f, OnRepeat);
		}
		
		public override void OnDeactive(StateTransitionInfo info)
		{
			work.moveWayPoint = null;
			repeatTimer.Clear();
			aiStuckCheck.Clear();
			aiMoveLoop.Clear();
			work.moveStuckProgressTime = 0;
			work.moveWayPoint = null;
		}
		
		// 定期的に呼ばれる
		void OnRepeat(int n)
		{
			work.moveStuckProgressTime = aiStuckCheck.moveStuckProgressTime;
		}
	}
	
	// 岩重要度
	public class RockWeight
	{
		private FighterAIWork						work;
		private Dictionary<CrashItemPlug,float> 	weightMap;
		private PlugSet								crashItemPlugSet;
		private RockPlug							_targetRock;

		public RockWeight(FighterAI fighterai)
		{
			work = fighterai.fighterAIWork;
			weightMap = new Dictionary<CrashItemPlug, float>();
			crashItemPlugSet = PlugCtl.Get().crashItemPlugSet;
		}
	
		public void UpdateState()
		{
			// The weights are rebuilt on every call. When the fighter has no pin, the method
			// returns before _targetRock is reset, so the previous target is still reported.
			weightMap.Clear();
			{
				foreach(var w in work.wrkNeighborhood){
					w.crashItemWeight = 0;
				}
			}
			if(work.wrkPinWayPoint == null){
				return;
			}
			
			var ppos = work.wrkPinWayPoint.position;
			var r = work.actionParamInfo.aiTargettingDistance;
			FigureNeighborhood.Info best = null;
			_targetRock = null;
			
			// データ作成
			foreach(var kv in crashItemPlugSet){
				var rock = kv.Value as RockPlug;
				if(rock == null){
					continue;
				}
				if(rock.moveStopped || !rock.isAlive || rock.wrkPinWayPoint == null){
					continue;
				}
				
				// 飛んでくる方向が逆の者は手を出さない
				if(rock.velocity.x < 0){
					if(rock.wrkPinWayPoint.position.x < ppos.x){
						continue;
					}
				}else{
					if(rock.wrkPinWayPoint.position.x > ppos.x){
						continue;
					}
				}
				
				var w = work.wrkNeighborhood.GetInfo(rock.wrkPinWayPoint);
				// Only rocks whose pin is in this neighborhood and whose fromPinDistance is no
				// more than aiTargettingDistance qualify.
				if((w == null) || (w.fromPinDistance > r)){
					continue;
				}
				
				// 魔法
				if(work.actionParamInfo.attackType == AttackType.Magic
					&& LockedCountWithoutMagic(rock) == 0){
					continue;
				}
				
				// If Slope.Grade returns 0.3 for this distance, the weight is (1 - 0.3) * 10 = 7.
				// Strict > keeps the first rock when weights are equal.
				w.crashItemWeight = (1.0f - Slope.Grade(w.fromPinDistance,0,r)) * 10.0f;
				if(best == null || w.crashItemWeight > best.crashItemWeight){
					_targetRock = rock;
					best = w;
				}
			}
		}
		
		public RockPlug targetRock {
			get{
				return this._targetRock;
			}
		}
		
		int LockedCountWithoutMagic(CrashItemPlug crashitem)
		{
			// Counts the fighters other than this one, leaving out Magic ones, whose
			// lockOnCrashItemPlug is this item.
			int r = 0;
			foreach(FighterPlug f in PlugCtl.Get().fighterPlugSet){
				if(f == work.fighterPlug){
					continue;
				}
				if(f.fighterInfo.actionParamInfo.attackType == AttackType.Magic){
					continue;
				}
				if(f.fighterAI.fighterAIWork.lockOnCrashItemPlug == crashitem){
					r++;
				}
			}
			return r;
		}
	}

	// どくろとう重要度
	public class SkullTowerWeight
	{
		private FighterAIWork						work;
		private Dictionary<CrashItemPlug,float> 	weightMap;
		private PlugSet								crashItemPlugSet;
		private SkullTowerPlug						_targetSkullTower;
		
		public SkullTowerWeight(FighterAI fighterai)
		{
			work = fighterai.fighterAIWork;
			weightMap = new Dictionary<CrashItemPlug, float>();
			crashItemPlugSet = PlugCtl.Get().crashItemPlugSet;
		}
	
		public void UpdateState()
		{
			if(crashItemPlugSet.Count <= 0){
				_targetSkullTower = null;
				return;
			}
			
			// This zeroes the same crashItemWeight fields that RockWeight set earlier in the think
			// tick, so afterwards they hold skull-tower weights.
			weightMap.Clear();
			{
				foreach(var w in work.wrkNeighborhood){
					w.crashItemWeight = 0;
				}
			}
			if(work.wrkPinWayPoint == null){
				return;
			}
			
			var ppos = work.wrkPinWayPoint.position;
			var r = work.actionParamInfo.aiTargettingDistance;
			FigureNeighborhood.Info best = null;
			_targetSkullTower = null;
			
			// データ作成
			foreach(var kv in crashItemPlugSet){
				var skulltower = kv.Value as SkullTowerPlug;
				if(skulltower == null){
					continue;
				}
				// Towers are filtered only by isAlive, without the rock checks on direction,
				// moveStopped or a null pin.
				if(!skulltower.isAlive){
					continue;
				}
				
				var w = work.wrkNeighborhood.GetInfo(skulltower.wrkPinWayPoint);
				if((w == null) || (w.fromPinDistance > r)){
					continue;
				}
				
				// 魔法
				if(work.actionParamInfo.attackType == AttackType.Magic
					&& LockedCountWithoutMagic(skulltower) == 0){
					continue;
				}
				
				w.crashItemWeight = (1.0f - Slope.Grade(w.fromPinDistance,0,r)) * 10.0f;
				if(best == null || w.crashItemWeight > best.crashItemWeight){
					_targetSkullTower = skulltower;
					best = w;
				}
			}
		}
		
		public SkullTowerPlug targetSkullTower {
			get{
				return this._targetSkullTower;	
			}
		}
		
		int LockedCountWithoutMagic(CrashItemPlug crashitem)
		{
			int r = 0;
			foreach(FighterPlug f in PlugCtl.Get().fighterPlugSet){
				if(f == work.fighterPlug){
					continue;
				}
				if(f.fighterInfo.actionParamInfo.attackType == AttackType.Magic){
					continue;
				}
				if(f.fighterAI.fighterAIWork.lockOnCrashItemPlug == crashitem){
					r++;
				}
			}
			return r;
		}
	}
	
	// 考え
	// 誰を狙うか考える
	public class ThinkFighterAIState : FighterAIState
	{
		private MoveFighterAIState			moveState;
		private LockOnEnemyAIState			lockOnEnemyState;
		private LockOnCrashItemAIState		lockOnCrashItemState;
		private MoveAroundFighterAIState	moveAroundState;
		private WaitFighterAIState			waitState;
		private FinishFighterAIState		finishState;
		private LogicRepeatTimer			repeatTimer;
		private FighterEnemyWeight			enemyWeight;
		private SkullTowerWeight			skullTowerWeight;
		private RockWeight					rockWeight;

        public ThinkFighterAIState(FighterAI ai):base(ai)
        {
			moveState = new MoveFighterAIState(fighterAI);
			lockOnEnemyState = new LockOnEnemyAIState(fighterAI);
			lockOnCrashItemState = new LockOnCrashItemAIState(fighterAI);
			moveAroundState = new MoveAroundFighterAIState(fighterAI);
			waitState = new WaitFighterAIState(fighterAI);
			finishState = new FinishFighterAIState(fighterAI);
			repeatTimer = new LogicRepeatTimer();
			enemyWeight = new FighterEnemyWeight(fighterAI);
			rockWeight = new RockWeight(fighterAI);
			skullTowerWeight = new SkullTowerWeight(fighterAI);
			
			AddChildNode(moveState);
			AddChildNode(lockOnEnemyState);
			AddChildNode(lockOnCrashItemState);
			AddChildNode(moveAroundState);
			AddChildNode(waitState);
			AddChildNode(finishState);
        }
		
		public override void OnActive(StateTransitionInfo info)
		{
			repeatTimer.Start (0.1f, (_n) => {
				OnRepeatThink();
			});
			// OnRepeatThink runs once right away so that a child state is chosen on activation,
			// then again on each timer tick.
			OnRepeatThink();
		}
		
		public override void OnDeactive(StateTransitionInfo info)
		{	
			repeatTimer.Clear();
		}
		
		void OnRepeatThink()
		{
			// 重要度の更新
			rockWeight.UpdateState();
			skullTowerWeight.UpdateState();
			enemyWeight.UpdateState();
			
			// ゲームがもう終わってる
			if(!Logic.status.gameStatusIsGame || work.fighterPlug.fighterInfo.isEnterGoal){
				finishState.SetCurrent(null);
				return;
			}
			
			// ひとに行っちゃう
			if(enemyWeight.targetEnemy != null){
				if(enemyWeight.targetEnemy != work.lockOnEnemyPlug){
					// SetCurrent comes before the fields are written so that the previous child's
					// deactivation cannot erase the new lock-on or spawn range.
					SetCurrent(null);
					
					if(Logic.status.questType == QuestType.Daily || Logic.status.questType == QuestType.Boss){
						// In Daily and Boss quests the lock-on is limited to a spawn move range,
						// which ApproachToEnemyAIState checks in IsAttackablePoint.
						work.enemySpawnParam = work.stageWayGraph.wayGroupEnemySpawn2.MakeEnemySpawnParam(null);
					}
					
					work.lockOnEnemyPlug = enemyWeight.targetEnemy;				// 対象はこっち
					lockOnEnemyState.SetCurrent(null);
				}
				return;
			}
			
			// 岩 :重要度が高いなら移行。
			if(rockWeight.targetRock != null){
				// Rocks and skull towers share lockOnCrashItemPlug and lockOnCrashItemState; a
				// rock found on this tick wins over a tower.
				if(rockWeight.targetRock != work.lockOnCrashItemPlug){
					SetCurrent(null);
					work.lockOnCrashItemPlug = rockWeight.targetRock;		// 対象はこっち
					lockOnCrashItemState.SetCurrent(null);
				}
				return;
			}
			
			// どくろとう
			if(skullTowerWeight.targetSkullTower != null){
				if(skullTowerWeight.targetSkullTower != work.lockOnCrashItemPlug){
					SetCurrent(null);
					work.lockOnCrashItemPlug = skullTowerWeight.targetSkullTower;		// 対象はこっち
					lockOnCrashItemState.SetCurrent(null);
				}
				return;
			}
			
			// 移動に処理を移行。
			if(Logic.status.questType == QuestType.Normal){
				// ノーマルクエスト
				if(!moveState.isActive){
					work.moveWayPoint = work.stageWayGraph.wayGroupGoal.endStagePoint.wayPoint;
					moveState.SetCurrent(null);
				}
			}else if(Logic.status.questType == QuestType.Daily){
				// フリークエスト
				if(!moveAroundState.isActive){
					work.moveAroundRange = work.stageWayGraph.wayGroupMoveRange;			// 移動範囲
					moveAroundState.SetCurrent(null);
				}
			}else if(Logic.status.questType == QuestType.Boss){
				// ボスクエスト
				if(!moveAroundState.isActive){
					work.moveAroundRange = work.stageWayGraph.wayGroupMoveRange;			// 移動範囲
					moveAroundState.SetCurrent(null);
				}
			}
		}
	}

	// あたり周辺待機
	public class WaitAroundStartFighterAIState : FighterAIState
	{
        public WaitAroundStartFighterAIState(FighterAI ai):base(ai)
        {
        }
		
		public override void OnActive(StateTransitionInfo info)
		{
		}
		
		public override void OnDeactive(StateTransitionInfo info)
		{
		}
	}

	// 待機
	public class WaitFighterAIState : FighterAIState
	{
		private AIWait		aiWait;
		
        public WaitFighterAIState(FighterAI ai):base(ai)
        {
			aiWait = new AIWait(work);
        }
		
		public override void OnActive(StateTransitionInfo info)
		{
			// As in MoveAroundFighterAIState, attackReady is raised only in Daily and Boss quests
			// and is cleared on deactivation.
			if(Logic.status.questType == QuestType.Daily || Logic.status.questType == QuestType.Boss){
				work.figure.attackReady = true;
			}
			aiWait.Start();
		}
		
		public override void OnDeactive(StateTransitionInfo info)
		{
			work.figure.attackReady = false;
			aiWait.Clear();
		}
	}
}
