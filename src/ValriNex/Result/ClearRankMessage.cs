/*
 * Lists the clear-condition messages for a quest result, with a checkmark on each condition met.
 * Awake finds four ClearRankMessageString children and activates them. SetClearRankView picks a
 * layout from the result's clear rank. For S, A or B it shows three rows, S, A and B. For C, D or
 * E it shows a single row with that rank's message and no checkmark.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ValriNex.Result {
  public class ClearRankMessage : MonoBehaviour {
    private Dictionary<ClearRank, ClearRankMessageString> goMap;

    private ClearRankMessageString rankS;
    private ClearRankMessageString rankA;
    private ClearRankMessageString rankB;
    /// <summary>
    /// One row shared by C, D and E, since only one of those messages is shown at a time.
    /// </summary>
    private ClearRankMessageString rankCDE;

    private void Awake() {
      rankS = Prirerex.Util.FindAndGetComponent<ClearRankMessageString>(gameObject, "S", Prirerex.ErrorCheck.EXIST);
      rankA = Prirerex.Util.FindAndGetComponent<ClearRankMessageString>(gameObject, "A", Prirerex.ErrorCheck.EXIST);
      rankB = Prirerex.Util.FindAndGetComponent<ClearRankMessageString>(gameObject, "B", Prirerex.ErrorCheck.EXIST);
      rankCDE = Prirerex.Util.FindAndGetComponent<ClearRankMessageString>(gameObject, "CDE", Prirerex.ErrorCheck.EXIST);
      rankS.gameObject.SetActive(true);
      rankA.gameObject.SetActive(true);
      rankB.gameObject.SetActive(true);
      rankCDE.gameObject.SetActive(true);
    }

    /// <summary>
    /// The result's own rank picks the layout, while viewrank only decides which checkmarks are on,
    /// so the checks can follow a displayed rank that differs from the final one.
    /// </summary>
    public void SetClearRankView(GameResult result, ClearRank viewrank) {
      ClearRank rank = result.questClearCondition.clearRank;
      if (rank == ClearRank.S || rank == ClearRank.A || rank == ClearRank.B) {
        rankS.SetView(result.questClearCondition.GetClearConditionMessage(ClearRank.S), viewrank == ClearRank.S);
        // Checks are cumulative: a view rank of S ticks all three rows, A ticks A and B, B ticks
        // only B, and anything else ticks none.
        rankA.SetView(result.questClearCondition.GetClearConditionMessage(ClearRank.A), viewrank == ClearRank.S || viewrank == ClearRank.A);
        rankB.SetView(result.questClearCondition.GetClearConditionMessage(ClearRank.B), viewrank == ClearRank.S || viewrank == ClearRank.A || viewrank == ClearRank.B);
        rankS.Show(true);
        rankA.Show(true);
        rankB.Show(true);
      } else if (rank == ClearRank.C || rank == ClearRank.D || rank == ClearRank.E) {
        if (rank == ClearRank.C) {
          rankCDE.SetView(result.questClearCondition.GetClearConditionMessage(ClearRank.C), false);
        } else if (rank == ClearRank.D) {
          rankCDE.SetView(result.questClearCondition.GetClearConditionMessage(ClearRank.D), false);
        } else if (rank == ClearRank.E) {
          rankCDE.SetView(result.questClearCondition.GetClearConditionMessage(ClearRank.E), false);
        } else {
          Prirerex.Log.Error("Unknown:{0}", rank);
        }
        rankCDE.Show(true);
      } else {
        Prirerex.Log.Error();
      }
    }
  }
}
