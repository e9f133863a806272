/*
 * Draws a remaining-time gauge with markers for ranks S and A. SetGameResult uses the Long rank
 * time as the gauge maximum and places the A marker proportionally between the gauge's left end
 * and the S marker. Each assignment to second refills the gauge. Once a result is set, it also
 * lights the markers for the rank that value reaches.
 */
using UnityEngine;

namespace ValriNex.Result {
  public class RemainGauge : MonoBehaviour {
    private int mSecond;
    private int maxSecond;

    private GameObject indicateRankS;
    private GameObject indicateRankA;
    private GameObject indicateRankABG;
    private GameObject gaugeLeftPos;

    private GameResult gameResult;

    private UISprite gaugeSprite;

    private void Awake() {
      gaugeLeftPos = Prirerex.Util.Find(gameObject, "TimeGaugeLeftPos", Prirerex.ErrorCheck.EXIST);
      indicateRankS = Prirerex.Util.Find(gameObject, "IndicateRankS", Prirerex.ErrorCheck.EXIST);
      indicateRankA = Prirerex.Util.Find(gameObject, "IndicateRankA", Prirerex.ErrorCheck.EXIST);
      indicateRankABG = Prirerex.Util.Find(gameObject, "IndicateRankABG", Prirerex.ErrorCheck.EXIST);
      gaugeSprite = Prirerex.Util.FindAndGetComponent<UISprite>(gameObject, "TimeGauge", Prirerex.ErrorCheck.EXIST);
      // A maximum of 1 gives the setter a nonzero divisor before SetGameResult supplies the real
      // maximum.
      maxSecond = 1;
      // Assigning through the setter resets the fill; gameResult is still null at this point, so
      // the markers are not touched.
      second = 0;
    }

    public void SetGameResult(GameResult gameresult) {
      this.gameResult = gameresult;

      // The Long rank time is the full-gauge value; any second above it is clamped to a full fill
      // in the setter.
      this.maxSecond = gameresult.questClearCondition.ClearTimeRankToTime(ClearTimeRank.Long);
      SetIndicateAPosition((float)gameresult.questClearCondition.ClearTimeRankToTime(ClearTimeRank.Medium) / (float)maxSecond);
      indicateRankABG.SetActive(true);
      indicateRankS.SetActive(false);
      indicateRankA.SetActive(false);
    }

    public int second {
      get { return mSecond; }
      set {
        mSecond = value;
        // Example: a maximum of 300 and a second of 150 give 0.5, and 400 gives 1.0 after
        // clamping.
        gaugeSprite.fillAmount = Mathf.Min((float)mSecond / (float)maxSecond, 1.0f);
        if (gameResult != null) {
          ClearRank rank = gameResult.questClearCondition.RemainSecondToClearRankToView(second);
          // Rank S lights both markers, since reaching S also means passing A.
          if (rank == ClearRank.S) {
            indicateRankA.SetActive(true);
            indicateRankS.SetActive(true);
          } else if (rank == ClearRank.A) {
            indicateRankA.SetActive(true);
            indicateRankS.SetActive(false);
          } else {
            indicateRankA.SetActive(false);
            indicateRankS.SetActive(false);
          }
        }
      }
    }

    public void SetIndicateAPosition(float rate) {
      Vector3 pos = indicateRankA.transform.localPosition;
      // Interpolates along x: with the left end at 0, the S marker at 200 and a rate of 0.4
      // (Medium 120 over Long 300), the A marker lands at 80.
      pos.x = (indicateRankS.transform.localPosition.x - gaugeLeftPos.transform.localPosition.x) * rate + gaugeLeftPos.transform.localPosition.x;
      indicateRankA.transform.localPosition = pos;
      // The background follows the A marker's position.
      indicateRankABG.transform.localPosition = pos;
    }
  }
}
