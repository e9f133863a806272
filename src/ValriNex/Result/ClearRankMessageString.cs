/*
 * Represents one clear-condition row made of a text label, a check object and a fade on the row
 * itself. SetView fills the text and check, and Show fades the row in or out only when the
 * requested state changes.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.Result {
  public class ClearRankMessageString : MonoBehaviour {
    private UILabel uiLabel;
    private GameObject checkBox;
    private FadeSetActive fadeSetActive;

    private bool showFlg;

    private void Awake() {
      // SetView tests both lookups for null, so a row can work without either child.
      uiLabel = Util.FindAndGetComponent<UILabel>(gameObject, "label");
      checkBox = Util.Find(gameObject, "check");
      fadeSetActive = gameObject.AddComponent<FadeSetActive>();
      fadeSetActive.duration = 0.1f;
      fadeSetActive.alpha = 0f;
      // showFlg starts false, so the first Show(true) always triggers the fade.
      showFlg = false;
    }

    public void Show(bool flg) {
      if (showFlg != flg) {
        showFlg = flg;
        fadeSetActive.SetActive(flg);
      }
    }

    public void SetView(string message, bool checkflg) {
      if (uiLabel != null) {
        uiLabel.text = message;
      }
      if (checkBox != null) {
        checkBox.SetActive(checkflg);
      }
    }
  }
}
