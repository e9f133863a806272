/*
 * Fills the UILabel on the same object with rankMessage, after replacing the time1 and time2
 * placeholders with the given numbers; without a UILabel it only logs a warning.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ValriNex.Result {
  public class ClearRankMessageOld : MonoBehaviour {
    [Header("${time2}がクリアランクAになる残り時間")]
    [Header("${time1}がクリアランクSになる残り時間")]
    public string rankMessage = "文字列";

    public void UpdateText(int time1, int time2) {
      UILabel label = this.gameObject.GetComponent<UILabel>();
      if (label == null) {
        Prirerex.Log.Warning("{0} UILabelが無い", Prirerex.Util.GetHierarchyPath(this.gameObject));
        return;
      }

      // Keys are the placeholder names used inside rankMessage; the values are plain integer
      // strings with no minute formatting.
      Dictionary<string, string> parameterMap = new Dictionary<string, string>() {
        { "time1", time1.ToString() },
        { "time2", time2.ToString() }
      };
      label.text = Prirerex.Util.ReplaceMapString(rankMessage, parameterMap, true);
    }
  }
}
