/*
 * Shows a remaining-second count as minutes and two-digit seconds, redrawing only when the value
 * changes.
 */
using UnityEngine;
using Game;
using Prirerex;

namespace ValriNex.Result {
  public class RemainTime : MonoBehaviour {
    private UILabel timeLabel;
    private int mRemainSecond;

    private void Awake() {
      timeLabel = Util.FindAndGetComponent<UILabel>(gameObject, "numCounter", ErrorCheck.EXIST);
      // Starting at -1 means the first assignment of zero or more always redraws the label.
      mRemainSecond = -1;

    }

    public int remainSecond {
      get { return mRemainSecond; }
      set {
        if (value == mRemainSecond) return;
        mRemainSecond = value;
        UpdateLabel();
      }
    }

    private void UpdateLabel() {
      // Zero and negative values both show 0:00.
      if (this.mRemainSecond <= 0) {
        timeLabel.text = "0:00";
      } else {
        int min = mRemainSecond / 60;
        int secs = mRemainSecond % 60;
        // Example: 125 seconds shows 2:05.
        this.timeLabel.text = string.Format("{0}:{1:D2}", min, secs);
      }
    }
   }
}
