/*
 * Shows boss damage after a boss quest. It fills the BossHP gauge, starts its countdown, sets
 * enemy images and opens the dialog. When the HP animation ends, the win or lose logo is chosen
 * from whether the boss died, and the stored end action runs once. Skipping finishes the HP count
 * and shows the logo immediately, but drops the end action. MakeDialog instantiates the dialog
 * prefab from resources and returns this component.
 */
using UnityEngine;
using System;
using Prirerex;
using Game;

namespace ValriNex.Result {
  [RequireComponent(typeof(Dialog))]
  public class ResultBossQuestDamageDialog : MonoBehaviour {
    private GameResult gameResult;
    private Dialog dialog;
    private BossHP bossHP;
    private BossQuestLogo bossQuestLogo;

    private Action endAction;

    private void Awake() {
      var animators = this.gameObject.GetComponentsInChildren<Animator>();
      foreach(var animator in animators) {
        // Unscaled update lets child animations play even when the game's time scale is paused or
        // slowed, matching the unscaled timer in BossHP.
        animator.updateMode = AnimatorUpdateMode.UnscaledTime;
      }

      dialog = Util.GetComponent<Dialog>(gameObject, ErrorCheck.EXIST);
      bossHP = Util.FindAndGetComponent<BossHP>(gameObject, "BossHP", ErrorCheck.EXIST);
      bossQuestLogo = Util.FindAndGetComponent<BossQuestLogo>(gameObject, "Logo", ErrorCheck.EXIST);
      bossQuestLogo.gameObject.SetActive(true);
    }

    public void Show(DialogParent dlgparent, GameResult result, SoundMaker sound, CharacterDataMaker maker, Action endaction) {
      // The child sound and animator-event helpers receive the sound maker before any animation
      // starts.
      HudSEPlayer.InitializeChildren(gameObject, sound);
      HudAnimatorEvent.InitializeChildren(gameObject, sound);

      endAction = endaction;
      gameResult = result;
      bossHP.SetParam(result.startBossInfo.maxHP, result.startBossInfo.hp, result.afterBossHP);
      bossHP.StartAnimation(sound, OnEndBossHPAnimation);
      CharacterImage[] images = gameObject.GetComponentsInChildren<CharacterImage>();
      Array.ForEach(images, _image => {
        _image.SetEnemyImage(maker, result.startBossInfo);
      });
      dialog.Show(dlgparent);

    }

    public void Hide() {
      // Clearing the action first keeps a later end callback from running after the dialog is
      // hidden.
      endAction = null;
      dialog.HideAndDestroy();
    }

    public void SkipAnimation() {
      if (bossHP.nowAnimation == false) return;
      bossHP.SkipAnimation();
      ShowLogo();
      // The end action is discarded on skip, so the skip path never runs it.
      endAction = null;
    }

    public bool nowAnimation {
      get { return bossHP.nowAnimation; }
    }

    private void OnEndBossHPAnimation() {
      ShowLogo();
      if (endAction != null) {
        // Copying and clearing before the call makes the action run at most once, even if it calls
        // back into this dialog.
        var action = endAction;
        endAction = null;
        action();
      }
    }

    private void ShowLogo() {
      if (gameResult.bossDead) {
        bossQuestLogo.SetWin();
      } else {
        bossQuestLogo.SetLose();
      }
    }

    static public ResultBossQuestDamageDialog MakeDialog() {
      var obj = Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Dialog/Result/ResultBossQuestDamageDialog", ErrorCheck.EXIST);
      return Prirerex.Util.GetComponent<ResultBossQuestDamageDialog>(obj, ErrorCheck.EXIST);
    }
  }
}
