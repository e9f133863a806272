/*
 * Drives the remaining-time part of the result screen through one of two animations, chosen by the
 * quest's clear condition. When the rank depends on remaining time, SetGameResult shows the time
 * label and gauge. StartAnimation then counts seconds out of the label into the gauge with a
 * looping sound, reporting the rank reached each frame through onAnimationClearRank. Otherwise
 * both are hidden, and the animation steps through three ranks at a fixed interval. SetGameResult
 * must run before StartAnimation, which reads the stored result, and nowAnimation reports whether
 * the frame coroutine is still working.
 */
using UnityEngine;
using System;
using System.Collections;
using Game;
using Prirerex;

namespace ValriNex.Result {
  public class RemainTimeGauge : MonoBehaviour {
		private int seSerial;
    private FrameCoroutine frameCoroutine;

    private RemainTime remainTime;
    private RemainGauge remainGauge;

    private GameResult gameResult;

    [Header("アニメーション最大時間")]
    public float maxAnimationDulation = 1.5f;

    [Header("1秒のあまり時間に対応するカウント時間")]
    public float dulationPerSecond = 0.1f;

    [SoundSEID, Header("ピロピロ音")]
		public string seID = string.Empty;

    [Header("クリアランクを表示する間隔(時刻を表示しない場合)")]
    public float clearRankShowPitch = 0.3f;

    private void Awake() {
      frameCoroutine = new FrameCoroutine();
      remainTime = Util.FindAndGetComponent<RemainTime>(gameObject, "RemainTime", ErrorCheck.EXIST);
      remainGauge = Util.FindAndGetComponent<RemainGauge>(gameObject, "RemainGauge", ErrorCheck.EXIST);
    }

    private void OnDestroy() {
			SoundUtil.Stop(seSerial);
      if (frameCoroutine != null) {
        frameCoroutine.Clear();
      }
    }

    public void SetGameResult(GameResult result) {
      this.gameResult = result;

      if (this.gameResult.questClearCondition.clearRankDependRemainTime) {
        remainTime.gameObject.SetActive(true);
        remainGauge.gameObject.SetActive(true);
        // The label starts at the full remaining time and drains to zero while the gauge fills.
        remainSecond = result.remainTime;
        remainGauge.SetGameResult(result);
      } else {
        remainTime.gameObject.SetActive(false);
        remainGauge.gameObject.SetActive(false);
      }
    }

    public void StartAnimation(Action onend) {
			SoundUtil.Stop(seSerial);
      frameCoroutine.Clear();
      if (this.gameResult.questClearCondition.clearRankDependRemainTime) {
        frameCoroutine.Start(TimeAnimationCoroutine(onend));
      } else {
        frameCoroutine.Start(NoTimeAnimationCoroutine(onend));
      }
    }

    public bool nowAnimation {
      get { return frameCoroutine.isWork; }
    }

    /// <summary>
    /// Skipping does not call onend or raise onAnimationClearRank, so a caller that skips gets no
    /// end callback.
    /// </summary>
    public void SkipAnimation() {
      if (frameCoroutine.isWork == false) return;
      frameCoroutine.Clear();
			SoundUtil.Stop(seSerial);

      // These are the final values of the time animation: the gauge holds all remaining seconds
      // and the label shows zero.
      remainGauge.second = gameResult.remainTime;
      remainTime.remainSecond = 0;
    }

    public int remainSecond {
      get { return remainTime.remainSecond; }
      set { remainTime.remainSecond = value; }
    }

    public event Action<ClearRank> onAnimationClearRank;

		public SoundMaker soundMaker {
			get; set;
		}

    private IEnumerator TimeAnimationCoroutine(Action onend) {
      remainGauge.second = 0;
      // Reports the rank for zero counted seconds before any frame passes.
      if (onAnimationClearRank != null) onAnimationClearRank(this.gameResult.questClearCondition.RemainSecondToClearRankToView(remainGauge.second));

			if (soundMaker != null) {
				var se = soundMaker.GetSE(seID);
				this.seSerial = SoundUtil.PlayLoopSE(se);
			}

      // Example: 12 remaining seconds at 0.1 give 1.2 seconds of animation, while 30 would give
      // 3.0 and is capped at 1.5. With zero remaining time the loop is skipped and onend runs at
      // once.
      float dulation = this.gameResult.remainTime * dulationPerSecond;
      dulation =System.Math.Min(dulation, maxAnimationDulation);

      float t = 0f;
      while (t < dulation) {
        t += Time.unscaledDeltaTime;

        // sec is the amount already moved into the gauge, so inside the loop the label and gauge
        // always add up to the full remaining time.
        int sec = (int)LerpEaseIn.Calc(0, this.gameResult.remainTime, t / dulation);
        remainTime.remainSecond = gameResult.remainTime - sec;
        remainGauge.second = sec;
        if (onAnimationClearRank != null) onAnimationClearRank(this.gameResult.questClearCondition.RemainSecondToClearRankToView(remainGauge.second));
        yield return 0;
      }

      SoundUtil.Stop(seSerial);
      if (onend != null) onend();
    }

    private IEnumerator NoTimeAnimationCoroutine(Action onend) {
      // Exactly three steps, with indices 0 to 2 mapped to ranks by the clear condition; onend
      // follows the wait after the third step.
      for (int i = 0; i < 3; ++i) {
        if (onAnimationClearRank != null) onAnimationClearRank(this.gameResult.questClearCondition.IndexToClearRankToView(i));
        float t = 0f;
        while (t < clearRankShowPitch) {
          t += Time.unscaledDeltaTime;
          yield return 0;
        }
      }

      if (onend != null) onend();
    }
  }
}
