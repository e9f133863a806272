/*
 * In normal quests, damages every living fighter that has not reached the goal while the game is
 * running with remaining time at or below zero. A 0.1-second check timer watches for changes in
 * that condition. On entering it, damage is applied at once and then every 0.2 seconds, and a
 * 5-second limit timer ends the controller and raises a limit event. Leaving the condition clears
 * both damage timers.
 */
using System.Collections.Generic;
namespace ValriNex {


  public class RemainTimeFighterDamageCtlNormal : 
    Ctl
  {
    /// <summary>
    /// Used both as the tick spacing and as the first argument to each Damage, so the two stay in
    /// step.
    /// </summary>
    private const float TimeUpDamageInterval = 0.2f;
    private LogicRepeatTimer checkRepeatTimer;
    private LogicRepeatTimer damageRepeatTimer;
    private List<Damage> tmpDamageList;
    private LogicWaitTimer damageLimitTimer;
    private bool oldCheckFlg;

    public RemainTimeFighterDamageCtlNormal()
    {
      this.checkRepeatTimer = new LogicRepeatTimer();
      this.damageRepeatTimer = new LogicRepeatTimer();
      this.tmpDamageList = new List<Damage>();
      this.damageLimitTimer = new LogicWaitTimer();
    }

    public override void Ready()
    {
      if (Logic.status.questType != QuestType.Normal)
        return;
    }

    public override void Start()
    {
      if (Logic.status.questType != QuestType.Normal)
        return;
      this.damageLimitTimer.Clear();
      this.oldCheckFlg = false;
      this.checkRepeatTimer.Start(0.1f, new System.Action<int>(this.OnRepeatCheck));
      this.damageRepeatTimer.Clear();
    }

    public override void End()
    {
      if (Logic.status.questType != QuestType.Normal)
        return;
      this.oldCheckFlg = false;
      this.damageLimitTimer.Clear();
      this.damageRepeatTimer.Clear();
      this.checkRepeatTimer.Clear();
    }

    private void OnRepeatCheck(int serial)
    {
      // Acts only when the condition changes, leaving running timers alone while it holds. For
      // example, remainTime dropping from 0.3 to 0 flips it to true and starts damage, and a time
      // extension back above 0 flips it to false and stops it.
      if (this.isGameAndRemainTimeZero == this.oldCheckFlg)
        return;
      this.oldCheckFlg = this.isGameAndRemainTimeZero;
      this.damageRepeatTimer.Clear();
      this.damageLimitTimer.Clear();
      if (!this.isGameAndRemainTimeZero)
        return;
      // Applies one tick right away instead of waiting for the repeat timer's first call.
      this.OnRepeatFighterTimeUpDamage(0);
      this.damageRepeatTimer.Start(TimeUpDamageInterval, new System.Action<int>(this.OnRepeatFighterTimeUpDamage));
      // After 5 seconds of uninterrupted time-up damage, End clears every timer, so damage and
      // checking both stop until Start runs again.
      this.damageLimitTimer.Start(5f, _n =>
      {
        this.End();
        Logic.logicEvent.InvokeLimitRemainTimeFighterDamage();
      });
    }

    private void OnRepeatFighterTimeUpDamage(int serial)
    {
      if (!this.isGameAndRemainTimeZero)
        return;
      // All damages are built before any is raised, and game status is rechecked before each one,
      // so once the game leaves the running state, later damages from this tick are dropped.
      this.tmpDamageList.Clear();
      foreach (KeyValuePair<int, FighterInfo> fighter in Logic.status.fighters)
      {
        if (fighter.Value.isAlive && !fighter.Value.isEnterGoal)
        {
          Damage damage = new Damage();
          damage.AttackDeathWindToFighter(TimeUpDamageInterval, fighter.Value);
          this.tmpDamageList.Add(damage);
        }
      }
      foreach (Damage tmpDamage in this.tmpDamageList)
      {
        if (Logic.status.gameStatusIsGame)
          Logic.logicEvent.InvokeDamage(tmpDamage);
      }
      this.tmpDamageList.Clear();
    }

    /// <summary>
    /// True only while the game is running and remaining time is zero or negative; a negative
    /// remainTime also counts.
    /// </summary>
    private bool isGameAndRemainTimeZero
    {
      get
      {
        return Logic.status.gameStatusIsGame && (double) Logic.status.remainTime <= 0.0;
      }
    }
  }
}
