/*
 * Switches the result screen background. Awake hides all five children. Show turns on the gray
 * layer plus one background for the quest type, and Hide turns everything off.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.Result {
  public class ResultBG : MonoBehaviour {
    private GameObject goGray;
    private GameObject goNormal;
    private GameObject goSub;
    private GameObject goDaily;
    private GameObject goBoss;

    private void Awake() {
      goGray = Util.Find(gameObject, "GrayBG", true);
      goNormal = Util.Find(gameObject, "NormalBG", true);
      goSub = Util.Find(gameObject, "SubBG", true);
      goDaily = Util.Find(gameObject, "DailyBG", true);
      goBoss = Util.Find(gameObject, "BossBG", true);

      goGray.SetActive(false);
      goNormal.SetActive(false);
      goSub.SetActive(false);
      goDaily.SetActive(false);
      goBoss.SetActive(false);
    }

    public void Show(QuestType questtype) {
      // The gray layer is shown for every quest type, including unlisted ones that only log an
      // error.
      goGray.SetActive(true);
      // Hiding every type-specific background first means switching types never leaves two of them
      // visible.
      goNormal.SetActive(false);
      goSub.SetActive(false);
      goDaily.SetActive(false);
      goBoss.SetActive(false);
      switch (questtype) {
      case QuestType.Normal:
        goNormal.SetActive(true);
        break;
      case QuestType.Daily:
        goDaily.SetActive(true);
        break;
      case QuestType.Boss:
        goBoss.SetActive(true);
        break;
      default:
        Log.Error("questtype:{0}", questtype);
        return;
      }

    }

    public void Hide() {
      goGray.SetActive(false);
      goNormal.SetActive(false);
      goSub.SetActive(false);
      goDaily.SetActive(false);
      goBoss.SetActive(false);
    }
  }
}
