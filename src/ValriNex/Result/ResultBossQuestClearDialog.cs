/*
 * Result dialog for a cleared boss quest. Show wires up sound helpers, stores the result and end
 * callback, fills the rank logo times and treasure boxes, then shows the sibling Dialog. When
 * OnDialogShowAnimationEnd runs, it plays the quest clear logo, sets the clear rank, and reveals
 * three treasure boxes one pitch apart before calling the end callback. Afterwards callers can
 * open all boxes or ask whether any are still closed.
 */
using Prirerex;
using Game;
using System;
using UnityEngine;
namespace ValriNex.Result {


  [RequireComponent(typeof (Prirerex.Dialog))]
  public class ResultBossQuestClearDialog : 
    MonoBehaviour
  {
    [Header("宝箱を表示する間隔")]
    public float treasureBoxShowPitch = 0.5f;
    private Prirerex.Dialog dialog;
    private GameResult gameResult;
    private ClearRankLogo clearRankLogo;
    private QuestClearLogo questClearLogo;
    private TreasureBoxParent treasureBoxParent;
    private WaitTimerSecond waitTimer;
    private System.Action endAction;

    private void Awake()
    {
      // Every child Animator uses unscaled time, so the dialog keeps animating when the game's
      // time scale is slowed or zero.
      Animator[] componentsInChildren = this.gameObject.GetComponentsInChildren<Animator>();
      int length = componentsInChildren.Length;
      for (int index = 0; index < length; ++index)
        componentsInChildren[index].updateMode = AnimatorUpdateMode.UnscaledTime;
      this.dialog = Util.GetComponent<Prirerex.Dialog>(this.gameObject, true);
      this.clearRankLogo = Util.FindAndGetComponent<ClearRankLogo>(this.gameObject, "ClearRankLogo", true);
      this.questClearLogo = Util.FindAndGetComponent<QuestClearLogo>(this.gameObject, "QuestClearLogo", true);
      this.treasureBoxParent = Util.FindAndGetComponent<TreasureBoxParent>(this.gameObject, "TreasureBoxParent", true);
      this.waitTimer = new WaitTimerSecond();
    }

    private void OnDialogShowAnimationEnd()
    {
      this.questClearLogo.StartAnimation(() =>
      {
        this.clearRankLogo.SetClearRank(this.gameResult.clearRank);
        // All three waits start together with growing delays. With the default pitch of 0.5, boxes
        // 1, 2 and 3 appear 0.5, 1.0 and 1.5 seconds after the rank is set.
        this.waitTimer.Start(this.treasureBoxShowPitch, _n => this.treasureBoxParent.SetShowTreasureBoxCount(1));
        this.waitTimer.Start(this.treasureBoxShowPitch * 2f, _n => this.treasureBoxParent.SetShowTreasureBoxCount(2));
        this.waitTimer.Start(this.treasureBoxShowPitch * 3f, _n =>
        {
          this.treasureBoxParent.SetShowTreasureBoxCount(3);
          // A null callback is skipped, and the callback is cleared after the call, so it fires at
          // most once per Show.
          if (this.endAction == null)
            return;
          this.endAction();
          this.endAction = null;
        });
      });
    }

    /// <summary>
    /// Relies on the children found in Awake; the result must carry stage info and a reward
    /// treasure list.
    /// </summary>
    public void Show(DialogParent dlgparent, GameResult result, SoundMaker sound, System.Action endaction)
    {
      HudSEPlayer.InitializeChildren(this.gameObject, sound);
      HudAnimatorEvent.InitializeChildren(this.gameObject, sound);
      this.endAction = endaction;
      this.gameResult = result;
      this.clearRankLogo.UpdateText(this.gameResult.stageInfo.remainTime1, this.gameResult.stageInfo.remainTime2);
      // Passes an array copy of the treasure list rather than the list itself.
      this.treasureBoxParent.SetTreasureBoxes(ResultContext.characterDataMaker, this.gameResult.resultReward.treasureInfoList.ToArray());
      this.dialog.Show(dlgparent);
    }

    public void Hide()
    {
      this.dialog.HideAndDestroy();
    }

    public void StartTreasureBoxOpenAnimation(System.Action end)
    {
      this.treasureBoxParent.OpenAllTreasureBoxes(end);
    }

    public bool ExistsClosedTreasureBox()
    {
      return this.treasureBoxParent.ExistsClosedTreasureBox();
    }

    public static ResultBossQuestClearDialog MakeDialog()
    {
      GameObject go = Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Dialog/Result/ResultBossQuestClearDialog", true);
      return Util.GetComponent<ResultBossQuestClearDialog>(go, true);
    }
  }
}
