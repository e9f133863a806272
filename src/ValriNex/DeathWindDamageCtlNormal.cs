/*
 * Applies death-wind damage in normal quests. Start runs a 0.1 s check timer; each check either
 * ends the controller and raises the limit event once overtime passes 5 seconds, or watches
 * enableDeathWind and starts or stops a second timer that damages every living fighter not yet at
 * the goal. Other quest types are ignored at every entry point.
 */
using System.Collections.Generic;
using ValriNex;

namespace ValriNex
{
    public class DeathWindDamageCtlNormal : Ctl
    {
		private LogicRepeatTimer checkRepeatTimer;
		private LogicRepeatTimer damageRepeatTimer;
		
		private List<Damage> tmpDamageList;
		
		/// <summary>
		/// Last seen enableDeathWind value; the damage timer is reset only when the live flag
		/// differs from it.
		/// </summary>
		private bool oldCheckFlg;
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
        public DeathWindDamageCtlNormal()
        {
			this.checkRepeatTimer = new LogicRepeatTimer();
			this.damageRepeatTimer = new LogicRepeatTimer();
			this.tmpDamageList = new List<Damage>();
        }
        
        public override void Ready()
        {
            if (Logic.status.questType != QuestType.Normal)
            {
                return;
            }
        }

        public override void Start()
        {
            if (Logic.status.questType != QuestType.Normal)
            {
                return;
            }
            
            this.oldCheckFlg = false;
            this.checkRepeatTimer.Start(0.1f, this.OnRepeatCheck);
            // With oldCheckFlg reset to false and the damage timer cleared, a death wind that is
            // already on is picked up by the first check.
            this.damageRepeatTimer.Clear();
        }

        public override void End()
        {
            if (Logic.status.questType != QuestType.Normal)
            {
                return;
            }
            
            this.oldCheckFlg = false;
            this.damageRepeatTimer.Clear();
            this.checkRepeatTimer.Clear();
        }
        
        /// <summary>
        /// Timer0.1s直接リスナー
        /// </summary>
		private void OnRepeatCheck(int serial)
        {
            if (Logic.status.remainTimeOverTime > 5f)
            {
                // End clears both timers and the flag before the limit event is raised.
                if (Logic.status.gameStatusIsGame)
                {
                    this.End();
                    Logic.logicEvent.InvokeLimitRemainTimeFighterDamage();
                }
            }
            else if (Logic.status.enableDeathWind != this.oldCheckFlg)
            {
                this.oldCheckFlg = Logic.status.enableDeathWind;
                damageRepeatTimer.Clear();
                if (Logic.status.enableDeathWind)
                {
                    // The first tick is applied right away, so damage starts on the check that
                    // sees the flag turn on rather than one interval later.
                    this.OnRepeatFighterTimeUpDamage(0);
                    this.damageRepeatTimer.Start(DefActionSetting.deathWindDamageInterval, this.OnRepeatFighterTimeUpDamage);
                }
            }
		}
        
        /// <summary>
        /// ダメージTimer直接リスナー
        /// </summary>
		private void OnRepeatFighterTimeUpDamage(int serial)
        {
            if (!Logic.status.gameStatusIsGame || !Logic.status.enableDeathWind)
            {
                return;
            }

            // Damages are collected first and raised afterwards, so event handlers run only after
            // every fighter's hp has changed in this tick.
            tmpDamageList.Clear();
            foreach(var fighter in Logic.status.fighters)
            {
                if (!fighter.Value.isAlive || fighter.Value.isEnterGoal)
                {
                    continue;
                }
                
                Damage d = new Damage();
                // The tick length is passed in so that damage per tick equals the stage's
                // per-second value times the interval.
                d.AttackDeathWindToFighter(DefActionSetting.deathWindDamageInterval, fighter.Value);
                tmpDamageList.Add(d);
            }
            
            foreach(var damage in tmpDamageList)
            {
                Logic.logicEvent.InvokeDamage(damage);
            }
            tmpDamageList.Clear();
		}
    }
}
