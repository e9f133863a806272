/*
 * Animates a boss HP gauge and label on the result screen, counting down from a starting HP to a
 * post-battle HP. SetParam must be called first: it fixes the maximum, start and end values, fills
 * the start gauge and damage label, and shows the start value. StartAnimation then plays a looping
 * sound and runs a frame coroutine that eases the current value toward the end value.
 * SkipAnimation cancels that coroutine and jumps straight to the end value, and both paths stop
 * the sound. The currentHP setter is where the current gauge and label get refreshed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Prirerex;
using Game;

namespace ValriNex.Result {
  public class BossHP : MonoBehaviour {
    private int maxHP;
    private int startHP;
    private int afterHP;

    /// <summary>
    /// Backing value for currentHP; SetParam writes it directly and then refreshes the display
    /// without going through the setter.
    /// </summary>
    private int mCurrentHP;
		/// <summary>
		/// Handle of the looping sound, passed to SoundUtil.Stop on restart, skip, finish and
		/// destroy.
		/// </summary>
		private int soundSerial;
    private FrameCoroutine frameCoroutine;

    [SoundSEID, Header("ゲージが動くときの音")]
    public string countLoopSE = "Unknown";

    [Header("数値変化最大アニメーション時間")]
    public float animMaxDulation = 2.0f;

    [Header("数値が1変化するときのアニメーション時間")]
    public float animDulationPerValue = 0.05f;

    private UILabel labelCurrentHP;
    private UILabel labelDamageHP;
    private UILabel labelMaxHP;
    private UISprite spriteCurrentHP;
    private UISprite spriteStartHP;

    private void Awake() {
      frameCoroutine = new FrameCoroutine();
      labelMaxHP = Util.FindAndGetComponent<UILabel>(gameObject, "MaxHP", ErrorCheck.EXIST);
      labelCurrentHP = Util.FindAndGetComponent<UILabel>(gameObject, "CurrentHP", ErrorCheck.EXIST);
      labelDamageHP = Util.FindAndGetComponent<UILabel>(gameObject, "DamageNum", ErrorCheck.EXIST);
      spriteCurrentHP = Util.FindAndGetComponent<UISprite>(gameObject, "BossCurrentHPGauge", ErrorCheck.EXIST);
      spriteStartHP = Util.FindAndGetComponent<UISprite>(gameObject, "BossBeforeHPGauge", ErrorCheck.EXIST);
    }

    private void OnDestroy() {
      SoundUtil.Stop(soundSerial);
      if (frameCoroutine != null) {
        frameCoroutine.Clear();
      }
    }

    public void SetParam(int maxhp, int starthp, int afterhp) {
      maxHP = maxhp;
      startHP = starthp;
      afterHP = afterhp;
      mCurrentHP = starthp;

      labelMaxHP.text = string.Format("{0}", maxHP);
      // The damage label shows total damage from full HP, not from the starting HP: max 1000 and
      // after 400 give 600.
      labelDamageHP.text = string.Format("{0}", maxHP - afterHP);

      // The start gauge keeps the pre-battle fill while the current gauge moves, so the gap
      // between the two shows the damage dealt in this run.
      spriteStartHP.fillAmount = (float)starthp / (float)maxHP;

      UpdateDamageCurrentHP();
    }

    public bool nowAnimation {
      get; private set;
    }

    public void StartAnimation(SoundMaker soundmaker, Action end) {
      // Stopping first keeps a repeated StartAnimation from leaving the previous loop playing.
      SoundUtil.Stop(soundSerial);

      var se = soundmaker.GetSE(countLoopSE);
      soundSerial = SoundUtil.PlayLoopSE(se);
      nowAnimation = true;
      frameCoroutine.Clear();
      frameCoroutine.Start(AnimationCoroutine(end));
    }

    public void SkipAnimation() {
      if (nowAnimation == false) return;
      SoundUtil.Stop(soundSerial);

      frameCoroutine.Clear();
      currentHP = afterHP;
      nowAnimation = false;
    }

    public int currentHP {
      get { return mCurrentHP; }
      set {
        mCurrentHP = value;
        UpdateDamageCurrentHP();
      }
    }

    private void UpdateDamageCurrentHP() {
      spriteCurrentHP.fillAmount = (float)mCurrentHP / (float)maxHP;
      labelCurrentHP.text = string.Format("{0}", mCurrentHP);
    }

    private IEnumerator AnimationCoroutine(Action onend) {
      // Duration grows with the HP drop but is capped: a 30 HP drop at 0.05 takes 1.5 seconds,
      // while a 100 HP drop would take 5 and is clamped to 2. When start equals after, the
      // duration is 0 and the loop is skipped.
      float dulation = Mathf.Min(animMaxDulation, (float)(startHP - afterHP) * animDulationPerValue);
      float t = 0f;
      while (t < dulation) {
        // Unscaled time keeps the count running even when the game's time scale is paused or
        // slowed.
        t += Time.unscaledDeltaTime;
        currentHP = (int)LerpEaseIn.Calc(startHP, afterHP, t / dulation);
        yield return 0;
      }

      // Setting the end value after the loop gives the exact final number regardless of where the
      // last frame's interpolation landed.
      currentHP = afterHP;
      nowAnimation = false;
      SoundUtil.Stop(soundSerial);
      // The callback runs only on natural completion; SkipAnimation clears the coroutine, so it is
      // not called on that path.
      if (onend != null) onend();
    }
  }
}
