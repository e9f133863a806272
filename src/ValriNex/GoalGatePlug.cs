/*
 * Creates the goal gate at the goal point while active and keeps it hidden until the logic reports
 * the first fighter entering the goal. From then on it plays an arrival effect for every entry.
 * isStarted makes EndMain do nothing if StartMain has not run.
 */
using UnityEngine;

namespace ValriNex
{
  /// <summary>
  /// ゴールゲートのPlug
  /// </summary>
  public class GoalGatePlug : Plug
  {
    public GoalGatePlug(WayGroupGoal goal)
    {
      this.wayGroupGoal = goal;
      SetKeyObject(goal);
    }

    private WayGroupGoal wayGroupGoal = null;
    private GoalGate goalGate = null;
    private bool isStarted = false;
    
    private bool showFlg = false;

    protected override void StartMain()
    {
      Prirerex.Log.Assert((this.isStarted == false));
      this.isStarted = true;
      // Resetting showFlg means a restarted gate stays hidden again until the next goal entry.
      this.showFlg = false;

      this.goalGate = Service.serviceAsset.stageItemMaker.MakeGoalGate(this.wayGroupGoal.goalGateType);
      
      Context.segment.itemParent.AddGoalGate(this.goalGate, this.wayGroupGoal.goalStagePoint.position);

      this.goalGate.Hide();

      Logic.logicEvent.onEnterGoal += this.OnEnterGoal;
    }

    protected override void EndMain()
    {
      if (this.isStarted == false) return;
      
      this.isStarted = false;
      
      GameObject.Destroy(this.goalGate.gameObject);
      this.goalGate = null;

      Logic.logicEvent.onEnterGoal -= this.OnEnterGoal;
    }

    private void OnEnterGoal(FighterInfo fighter)
    {
      if (this.showFlg == false)
      {
        this.showFlg = true;
        this.goalGate.Show();
      }

      this.goalGate.ArriveEffect();
    }
  }
}
