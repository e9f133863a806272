/*
 * Shows one of two child objects, "Win" or "Lost", as a boss quest outcome; both start hidden, and
 * each setter activates one and hides the other.
 */
using UnityEngine;
using Prirerex;
using Game;

namespace ValriNex.Result {
  public class BossQuestLogo : MonoBehaviour {
    private GameObject goWin, goLost;

    private void Awake() {
      goWin = Util.Find(gameObject, "Win", ErrorCheck.EXIST);
      goLost = Util.Find(gameObject, "Lost", ErrorCheck.EXIST);
      goWin.SetActive(false);
      goLost.SetActive(false);
    }

    public void SetWin() {
      goWin.SetActive(true);
      goLost.SetActive(false);
    }

    public void SetLose() {
      goWin.SetActive(false);
      goLost.SetActive(true);
    }
  }
}
