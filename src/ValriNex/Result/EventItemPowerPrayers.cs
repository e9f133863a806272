/*
 * Reveals prayer slots one per interval while a shared power total counts up. Show stores the list
 * and the target display, then starts a coroutine. Each step adds one prayer's power to the
 * running sum, shows that sum and fills the matching slot. SkipAnimation stops the coroutine and
 * fills every slot and the final total at once. The number of slots used is the smaller of the
 * slot count and the list length.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prirerex;

namespace ValriNex.Result {
  public class EventItemPowerPrayers : MonoBehaviour {
    private EventItemPowerPrayer[] powerPrayers;

    private FrameCoroutine frameCoroutine;
    private List<PrayerInfo> prayerInfoList;
    private EventItemPowerValue targetEventItemPowerValue;

    [Header("祈り人表示間隔")]
    public float showPitchTime = 1.0f;

    private void Awake() {
      frameCoroutine = new FrameCoroutine();
      // Slots are found by numbered names built from the "Prayer{0}" pattern.
      powerPrayers = Util.FindComponentsNumbering<EventItemPowerPrayer>(gameObject, "Prayer{0}", ErrorCheck.EXIST);
    }

    private void OnDestroy() {
      if (frameCoroutine != null) {
        frameCoroutine.Clear();
        nowAnimation = false;
      }
    }

    /// <summary>
    /// The list is stored by reference and read again by SkipAnimation, so changing it while shown
    /// changes what a skip displays.
    /// </summary>
    public void Show(List<PrayerInfo> prayers, EventItemPowerValue powervalue) {
      nowAnimation = true;
      prayerInfoList = prayers;
      targetEventItemPowerValue = powervalue;
      frameCoroutine.Start(AnimationCoroutine());
    }

    public void SkipAnimation() {
      if (nowAnimation == false) return;
      frameCoroutine.Clear();
      nowAnimation = false;

      // Recomputes the total from zero instead of continuing the partial sum, so the result
      // matches a full run: powers 0.1 and 0.25 give 0.35, displayed as +35%.
      float power = 0f;
      for (int i = 0; i < powerPrayers.Length && i < prayerInfoList.Count; ++i) {
        power += prayerInfoList[i].eventItemPower;
        powerPrayers[i].SetParam(prayerInfoList[i]);
      }
      targetEventItemPowerValue.Show(power);
    }

    public bool nowAnimation {
      get; private set;
    }

    private IEnumerator AnimationCoroutine() {
      float power = 0f;
      for (int i =0; i < powerPrayers.Length && i < prayerInfoList.Count; ++i) {
        power += prayerInfoList[i].eventItemPower;
        targetEventItemPowerValue.Show(power);
        powerPrayers[i].SetParam(prayerInfoList[i]);
        float t = 0f;
        // The wait follows every slot, including the last, so nowAnimation turns false one
        // interval after the final slot appears.
        while (t < showPitchTime) {
          t += Time.unscaledDeltaTime;
          yield return 0;
        }
      }

      nowAnimation = false;
    }
  }
}
