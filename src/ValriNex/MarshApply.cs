/*
 * Applies the stage's marsh damage to one fighter. Start loads the marsh row for the stage's
 * marshID, and EnterWater starts or stops a repeat timer that strikes the fighter at that row's
 * interval. Each strike builds a Damage and raises the damage event only when some HP was taken.
 */
using Prirerex;

namespace ValriNex
{
	public class MarshApply
	{
		public MarshApply( FighterInfo fighter )
		{
			fighterInfo = fighter;
			repeatTimer = new LogicRepeatTimer();
		}
		
		// 開始
		public void Start()
		{
			repeatTimer.Clear();
			defStageMarshRow = DefMarsh.ByMarshID( Logic.status.stageInfo.marshID );
		}

		// 終了
		public void End()
		{
			repeatTimer.Clear();
			defStageMarshRow = null;
		}

		// 沼に入る
		public void EnterWater(bool flg)
		{
			// Ignored outside the Game state or before Start has loaded a row; the timer is
			// cleared first so re-entering runs just one timer.
			if( IsGameStatus() == false || defStageMarshRow == null ) return;
			repeatTimer.Clear();
			if( flg )
			repeatTimer.Start( defStageMarshRow.interval, OnMarshAttack );
		}
		
		// 沼の攻撃
		void OnMarshAttack( int serial )
		{
			Damage damage = new Damage();
			damage.AttackMarshToFighter( fighterInfo, defStageMarshRow.attack );
			if( damage.hitHP > 0 )
				Logic.logicEvent.InvokeDamage( damage );
		}
		
		// ゲーム状態か
		bool IsGameStatus()
		{
			if( Logic.status.gameStatus == GameStatus.Game ) return true;
			Prirerex.Log.Warning( "Game状態ではない。{0}", Logic.status.gameStatus );
			return false;
		}

		FighterInfo fighterInfo;
		LogicRepeatTimer repeatTimer;
		DefMarsh.Row defStageMarshRow;
	}
}
