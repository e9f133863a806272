/*
 * In normal quests, shows the time-up damage dialog while remaining time is at or below zero and
 * removes it otherwise. A 0.1-second repeat timer polls the time and keeps at most one dialog
 * alive. A time extension hides the dialog at once, and the result event stops polling and leaves
 * only the wind sound playing.
 */
using Prirerex;
using Game;
namespace ValriNex {


  public class TimeUpDamageDialogCtl : 
    Ctl
  {

    private HudTimeUpDamageDialog timeUpDamageDialog;

    private LogicRepeatTimer repeatTimer;

    public TimeUpDamageDialogCtl()
    {
      this.repeatTimer = new LogicRepeatTimer();
    }

    public override void Ready()
    {
      if (Logic.status.questType != QuestType.Normal)
        return;
      Logic.logicEvent.onExtendTime += new System.Action<float>(this.OnExtendTime);
      Logic.logicEvent.onResult += new System.Action(this.OnResult);
    }

    public override void Start()
    {
      if (Logic.status.questType != QuestType.Normal)
        return;
      this.repeatTimer.Start(0.1f, new System.Action<int>(this.OnTimeUpDamageDialogCheck));
    }

    public override void End()
    {
      // Unlike Ready, this runs for every quest type; removing a handler that was never added
      // leaves a C# event unchanged.
      Logic.logicEvent.onExtendTime -= new System.Action<float>(this.OnExtendTime);
      Logic.logicEvent.onResult -= new System.Action(this.OnResult);
      this.repeatTimer.Clear();
      this.HideTimeUpDamageDialog();
    }

    private void OnExtendTime(float second)
    {
      this.HideTimeUpDamageDialog();
    }

    private void OnTimeUpDamageDialogCheck(int n)
    {
      // Creates the dialog only on the first poll that finds no time left; later polls return
      // while it exists.
      if ((double) Logic.status.remainTime <= 0.0)
      {
        if (this.timeUpDamageDialog != null)
          return;
        this.timeUpDamageDialog = HudTimeUpDamageDialog.MakeDialog();
        this.timeUpDamageDialog.Show(ValriNex.Context.hud.dialogParent, Service.serviceAsset.soundMaker);
      }
      else
        this.HideTimeUpDamageDialog();
    }

    private void HideTimeUpDamageDialog()
    {
      if (this.timeUpDamageDialog == null)
        return;
      this.timeUpDamageDialog.HideAndDestroy();
      this.timeUpDamageDialog = null;
    }

    private void OnResult()
    {
      // Stopping polling first keeps a later poll from hiding the dialog whose damage sound is
      // about to stop, so the wind sound keeps playing.
      this.repeatTimer.Clear();
      if (this.timeUpDamageDialog == null)
        return;
      this.timeUpDamageDialog.PlayBlowSoundOnly();
    }
  }
}
