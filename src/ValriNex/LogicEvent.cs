/*
 * Acts as a single hub for battle-logic notifications: logic code calls the Invoke methods, and
 * other code subscribes to the matching events. Each Invoke method checks for subscribers first
 * and does nothing when there are none, so raising an event with no listeners is harmless. Clear
 * drops every subscriber at once and rearms the one-shot result notification, so listeners must
 * subscribe again after any Clear. Two events hand listeners an end callback, which lets the logic
 * wait until they finish.
 */
using UnityEngine;

namespace ValriNex
{
	public class LogicEvent
	{
		// ゲーム開始時
		public event System.Action onLogicStart;
		
		// 撤退による残り時間減少開始時（スコア演出など
		public event System.Action onStartRemainTimeCountDown;
		
		// ダメージ
		public event System.Action<Damage> onDamage;

		// リザルト時
		public event System.Action onResult;
		
		// プレイヤーがウルを捕獲
		public event System.Action<FighterInfo, UruInfo> onUruCatched;
		
		// プレイヤーがドクロを捕獲
		public event System.Action<SkullInfo> onSkullCatched;
		
		// プレイヤーさんの撤退時間が延長された
		public event System.Action<float> onExtendTime;

		// 冒険者が逝った
		public event System.Action<FighterInfo> onFighterDeadEnd;
		
		// 冒険者が消えた
		public event System.Action<FighterInfo> onFighterRemoved;

		// 敵が消える（処理終わったらクリアとかで使う
		public event System.Action<EnemyInfo> onEnemyRemoved;

		// 敵出現前の情報追加
		public event System.Action<EnemyInfo> onEnemyAdded;

		// 冒険者が唱えた魔法が発動
		public event System.Action<FighterInfo, MagicInfo> onMagicStarted;

		// 冒険者が唱えた魔法が終了
		public event System.Action<FighterInfo, MagicInfo> onMagicEnded;

		// 冒険者がゴールに入った
		public event System.Action<FighterInfo> onEnterGoal;
		
		// 敵の出現が必要になった(情報のみ
		public event System.Action<EnemyInfo> onNeedSpawnEnemy;
		
		// 敵のプリロードが必要になった
		public event System.Action<EnemyInfo> onEnemyPreLoad;
		
		/// <summary>
		/// 敵がアイテムをドロップした
		/// </summary>
		public event System.Action<EnemyInfo, PrayerInfo> onPrayerDrop;
		
		// 早期撤退入った（効果音など
		public event System.Action onReservedRetreat;
		
		// 少ない残り時間、冒険者にダメージ入った
		public event System.Action onLimitRemainTimeFighterDamage;
		
		// 敵のウェーブの終わり
		public event System.Action<int, System.Action> onEnemyWaveEnd;
		
		// 冒険者のHPがバトル中間に回復したので、演出したい
		public event System.Action<FighterInfo> onSkillHPUp;
		
		// 冒険者がスキルで蘇生した
		public event System.Action<FighterInfo, SkillInfo> onSkillFighterRevival;
		
		// 冒険者が逝く前、呼ばれる
		public event System.Action<FighterInfo> onPreFighterDeadEnd;
		
		/// <summary>
		/// Receives a continuation that listeners call when they are done; it is raised only
		/// through InvokeBattleCry, after onFightersBattleCry.
		/// </summary>
		public event System.Action<System.Action> onBattleCry;
		
		public event System.Action onFightersBattleCry;
		
		/// <summary>
		/// Starts from the same state that Clear produces, with no subscribers and the result not
		/// yet raised.
		/// </summary>
		public LogicEvent()
		{
			Clear();
		}
		
		/// <summary>
		/// Only code inside this class can set the events to null; outside code can only add or
		/// remove its own handlers, so this is the one way to drop all handlers without holding
		/// references to them.
		/// </summary>
		public void Clear()
		{
			onLogicStart = null;
			onStartRemainTimeCountDown = null;
			onDamage = null;
			onResult = null;
			onUruCatched = null;
			onSkullCatched = null;
			onExtendTime = null;
			onFighterDeadEnd = null;
			onFighterRemoved = null;
			onEnemyRemoved = null;
			onEnemyAdded = null;
			onMagicStarted = null;
			onMagicEnded = null;
			onEnterGoal = null;
			onNeedSpawnEnemy = null;
			onEnemyPreLoad = null;
			onPrayerDrop = null;
			onReservedRetreat = null;
			onLimitRemainTimeFighterDamage = null;
			onEnemyWaveEnd = null;
			onSkillHPUp = null;
			onSkillFighterRevival = null;
			onPreFighterDeadEnd = null;
			onBattleCry = null;
			onFightersBattleCry = null;
			// Resetting the flag lets InvokeResult raise onResult again on this same instance.
			invokeResultFlg = false;
		}
		
		public void InvokeLogicStart()
		{
			if(onLogicStart != null)
				onLogicStart();
		}
		
		public void InvokeStartRemainTimeCountDown()
		{
			if(onStartRemainTimeCountDown != null)
				onStartRemainTimeCountDown();
		}
		
		public void InvokeDamage(Damage p)
		{
			if(onDamage != null)
				onDamage(p);
		}

		/// <summary>
		/// Set by the first InvokeResult and cleared only by Clear; it is readable from outside so
		/// callers can tell whether the result has already been raised.
		/// </summary>
		public bool invokeResultFlg { get; private set; }
		
		public void InvokeResult()
		{
			// A second call before Clear only logs a warning and returns, so onResult handlers run
			// at most once per Clear.
			if(invokeResultFlg)
			{
				Prirerex.Log.Warning("Already Invoked");
				return;
			}
			
			// The flag is set before the handlers run, so a handler that calls InvokeResult again
			// hits the guard above instead of recursing.
			invokeResultFlg = true;
				
			if(onResult != null)
				onResult();
		}
		
		public void InvokeUruCatched(FighterInfo fighter, UruInfo info)
		{
			if(onUruCatched != null)
				onUruCatched(fighter, info);
		}
		
		public void InvokeSkullCatched(SkullInfo info)
		{
			if(onSkullCatched != null)
				onSkullCatched(info);
		}
		
		public void InvokeExtendTime(float sec)
		{
			if(onExtendTime != null)
				onExtendTime(sec);
		}

		public void InvokeFighterDeadEnd(FighterInfo fighter)
		{
			if(onFighterDeadEnd != null)
				onFighterDeadEnd(fighter);
		}
		
		public void InvokeFighterRemoved(FighterInfo fighter)
		{
			if(onFighterRemoved != null)
				onFighterRemoved(fighter);
		}

		public void InvokeEnemyAdded(EnemyInfo enemy)
		{
			if(onEnemyAdded != null)
				onEnemyAdded(enemy);
		}

		public void InvokeEnemyRemoved(EnemyInfo enemy)
		{
			if(onEnemyRemoved != null)
				onEnemyRemoved(enemy);
		}

		public void InvokeMagicStarted(FighterInfo fighter, MagicInfo magic)
		{
			if(onMagicStarted != null)
				onMagicStarted(fighter, magic);
		}
		
		public void InvokeMagicEnded(FighterInfo fighter, MagicInfo magic)
		{
			if(onMagicEnded != null)
				onMagicEnded(fighter, magic);
		}

		public void InvokeOnEnterGoal(FighterInfo fighter)
		{
			if(onEnterGoal != null)
				onEnterGoal(fighter);
		}
		
		public void InvokeNeedSpawnEnemy(EnemyInfo enemyinfo)
		{
			if(onNeedSpawnEnemy != null) 
				onNeedSpawnEnemy(enemyinfo);
		}
		
		public void InvokeEnemyPreLoad(EnemyInfo info)
		{
			if(onEnemyPreLoad != null) 
				onEnemyPreLoad(info);
		}
		
		public void InvokePrayerDrop(EnemyInfo enemy, PrayerInfo prayer)
		{
			if(onPrayerDrop != null)
				onPrayerDrop(enemy, prayer);
		}
		
		public void InvokeReservedRetreat()
		{
			if(onReservedRetreat != null) 
				onReservedRetreat();
		}
		
		public void InvokeLimitRemainTimeFighterDamage()
		{
			if(onLimitRemainTimeFighterDamage != null) 
				onLimitRemainTimeFighterDamage();
		}
		
		/// <summary>
		/// The end callback is passed on unchanged, and this method never calls it. With no
		/// subscribers it is dropped, so a caller waiting on it gets no signal.
		/// </summary>
		public void InvokeEnemyWaveEnd(int n, System.Action end)
		{
			if(onEnemyWaveEnd != null)
				onEnemyWaveEnd(n, end);
		}
		
		public void InvokeSkillHPUp(FighterInfo fighter)
		{
			if(onSkillHPUp != null)
				onSkillHPUp(fighter);
		}
		
		public void InvokeSkillFighterRevival(FighterInfo fighter, SkillInfo skill)
		{
			if(onSkillFighterRevival != null)
				onSkillFighterRevival(fighter, skill);
		}
		
		public void InvokePreFighterDeadEnd(FighterInfo fighter)
		{
			if(onPreFighterDeadEnd != null)
				onPreFighterDeadEnd(fighter);
		}
		
		/// <summary>
		/// The fighters' cry fires first with no arguments, then onBattleCry receives end. As with
		/// wave end, end runs only if an onBattleCry handler calls it.
		/// </summary>
		public void InvokeBattleCry(System.Action end)
		{
			if(onFightersBattleCry != null)
				onFightersBattleCry();
			
			if(onBattleCry != null)
				onBattleCry(end);
		}
	}
}
