/*
 * Displays a power rate as a rounded percentage with a plus sign; the object is hidden in Awake
 * and fades in on the first Show.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.Result {
  public class EventItemPowerValue : MonoBehaviour {
    private UILabel uiLabel;
    private FadeSetActive fadeSetActive;

    private void Awake() {
      uiLabel = Util.FindAndGetComponent<UILabel>(gameObject, "Label", ErrorCheck.EXIST);
      fadeSetActive = Util.AddComponentIfNotExist<FadeSetActive>(gameObject);
      gameObject.SetActive(false);
    }

    public void Show(float rate) {
      fadeSetActive.SetActive(true);
      // The rate is a fraction: 0.35 displays as "+35%", and the {0:0} format drops the decimals
      // by rounding.
      uiLabel.text = string.Format("+{0:0}%", rate * 100f);
    }
  }
}
