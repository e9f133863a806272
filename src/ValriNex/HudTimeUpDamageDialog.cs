/*
 * Drives the time-up damage dialog: it shows the sibling Dialog on a given parent and starts two
 * looping sound effects, a damage sound and a wind sound. Both sound handles are ints where -1
 * means none. PlayBlowSoundOnly stops just the damage loop, while HideAndDestroy and object
 * destruction stop both.
 */
using Prirerex;
using Game;
using UnityEngine;
namespace ValriNex {


  [RequireComponent(typeof (Prirerex.Dialog))]
  public class HudTimeUpDamageDialog : 
    MonoBehaviour
  {
    [Header("カウントダウン時のダメージ音")]
    [SoundSEID]
    public string windDamageSE = string.Empty;
    [Header("風の音")]
    [SoundSEID]
    public string blowSEID = string.Empty;
    private Prirerex.Dialog dialog;
    private int damageSE;
    private int blowSE;

    private void Awake()
    {
      // -1 marks "no sound playing"; each stop path writes it back after stopping.
      this.damageSE = -1;
      this.blowSE = -1;
      this.dialog = Util.GetComponent<Prirerex.Dialog>(this.gameObject, true);
    }

    /// <summary>
    /// Stops both loops even when the object is destroyed without HideAndDestroy, so the sounds do
    /// not outlive the dialog.
    /// </summary>
    private void OnDestroy()
    {
      SoundUtil.Stop(this.damageSE);
      SoundUtil.Stop(this.blowSE);
      this.damageSE = -1;
      this.blowSE = -1;
    }

    public void Show(DialogParent dialogparent, SoundMaker sound)
    {
      // Moves the whole hierarchy onto the parent's layer before showing, so it renders on the
      // same layer as the dialog parent.
      Util.SetLayerRecursive(this.gameObject, dialogparent.gameObject.layer);
      this.dialog.Show(dialogparent);
      this.damageSE = SoundUtil.PlayLoopSE(sound.GetSE(this.windDamageSE), 0.1f);
      this.blowSE = SoundUtil.PlayLoopSE(sound.GetSE(this.blowSEID), 0.1f);
    }

    /// <summary>
    /// Stops only the damage loop and leaves the wind loop running until the dialog is hidden or
    /// destroyed.
    /// </summary>
    public void PlayBlowSoundOnly()
    {
      SoundUtil.Stop(this.damageSE);
      this.damageSE = -1;
    }

    public void HideAndDestroy()
    {
      SoundUtil.Stop(this.damageSE);
      SoundUtil.Stop(this.blowSE);
      this.damageSE = -1;
      this.blowSE = -1;
      this.dialog.HideAndDestroy();
    }

    public static HudTimeUpDamageDialog MakeDialog()
    {
      GameObject go = Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Dialog/Quest/TimeUpDamageDialog", true);
      return Util.GetComponent<HudTimeUpDamageDialog>(go, true);
    }
  }
}
