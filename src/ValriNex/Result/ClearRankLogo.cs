/*
 * Shows one rank logo among six children named S through E, and forwards two time values to every
 * ClearRankMessageOld below it. Awake gathers the children in a fixed order and hides them all.
 * SetClearRank then activates only the logo matching the rank.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ValriNex.Result {
  public class ClearRankLogo : MonoBehaviour {
    /// <summary>
    /// Index order matters: SetClearRank maps S to 0 through E to 5, matching the Add order in
    /// Awake.
    /// </summary>
    private List<GameObject> goRanks;
    private ClearRank nowRank;

    private void Awake() {
      // Starting at None lets the first real rank pass the equality check in SetClearRank.
      nowRank = ClearRank.None;

      goRanks = new List<GameObject>();
      goRanks.Add(Prirerex.Util.Find(gameObject, "S", Prirerex.ErrorCheck.EXIST));
      goRanks.Add(Prirerex.Util.Find(gameObject, "A", Prirerex.ErrorCheck.EXIST));
      goRanks.Add(Prirerex.Util.Find(gameObject, "B", Prirerex.ErrorCheck.EXIST));
      goRanks.Add(Prirerex.Util.Find(gameObject, "C", Prirerex.ErrorCheck.EXIST));
      goRanks.Add(Prirerex.Util.Find(gameObject, "D", Prirerex.ErrorCheck.EXIST));
      goRanks.Add(Prirerex.Util.Find(gameObject, "E", Prirerex.ErrorCheck.EXIST));

      foreach (var goRank in goRanks) {
        goRank.SetActive(false);
      }
    }

    public void UpdateText(int time1, int time2) {
      // Passing true includes inactive children, so hidden messages are updated too.
      var messages = gameObject.GetComponentsInChildren<ClearRankMessageOld>(true);
      foreach (var message in messages) {
        message.UpdateText(time1, time2);
      }
    }

    public void SetClearRank(ClearRank rank) {
      // Repeating the same rank is a no-op, so calling this every frame does not re-toggle
      // objects.
      if (nowRank == rank) return;
      nowRank = rank;

      foreach (var goRank in goRanks) {
        goRank.SetActive(false);
      }

      switch (rank) {
      case ClearRank.S: goRanks[0].SetActive(true); break;
      case ClearRank.A: goRanks[1].SetActive(true); break;
      case ClearRank.B: goRanks[2].SetActive(true); break;
      case ClearRank.C: goRanks[3].SetActive(true); break;
      case ClearRank.D: goRanks[4].SetActive(true); break;
      case ClearRank.E: goRanks[5].SetActive(true); break;
      // For None or any other value, every logo stays hidden after the error is logged.
      default:
        Prirerex.Log.Error("rank:{0}", rank);
        return;
      }
    }   
  }
}
