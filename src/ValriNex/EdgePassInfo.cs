using UnityEngine;
using System;
using Prirerex;

namespace ValriNex {
/// <summary>
/// キャラクター移動時に、その連結線を通れるかどうか.
/// </summary>
public class EdgePassInfo {
	/// <summary>
	/// Large cost that pathing can read as effectively blocked.
	/// </summary>
	public const float UnPassCost = 10000;

	private float[] edgePassCost;
	private bool[] passFlg;

	public EdgePassInfo() {
		// Seven slots, one per EdgeType value. An EdgeType cast at 7 or above throws on indexing.
		edgePassCost = new float[7];
		passFlg = new bool[7];
		SetAllEdgeUnPass();
	}

	public EdgePassInfo( EdgePassInfo info ) : this() {
		Array.Copy( info.edgePassCost, edgePassCost, 7 );
		Array.Copy( info.passFlg, passFlg, 7 );
	}

	/// <summary>
	/// 指定のエッジを全て経由可能にする.
	/// </summary>
	/// <returns>The all edge pass.</returns>
	public EdgePassInfo SetAllEdgePass() {
		for( int i=0; i<7; ++i ) {
			passFlg[i] = true;
			// With every edge open, each one costs 2, inside the 1–5 range SetPass allows.
			edgePassCost[i] = 2.0f;
		}
		return this;
	}

	public EdgePassInfo SetAllEdgeUnPass() {
		for( int i=0; i<7; ++i ) {
			passFlg[i] = false;
			edgePassCost[i] = UnPassCost;
		}
		return this;
	}

	/// <summary>
	/// type種別のエッジのを通過可能にしてコストを設定.
	/// </summary>
	/// <param name="type">Edge type.</param>
	/// <param name="cost">Cost.</param>
	public void SetPass( EdgeType type, float cost ) {
		// The range is only asserted; an out-of-range cost is still stored.
		Log.Assert( 1 <= cost && cost <= 5, "値が異常 cost:{0}", cost );
		passFlg[(int)type] = true;
		edgePassCost[(int)type] = cost;
	}

	/// <summary>
	/// 指定のEdgeTypeのエッジを通行不可にする.
	/// </summary>
	/// <param name="type">Edge type.</param>
	public void SetUnPass( EdgeType type ) {
		passFlg[(int)type] = false;
		edgePassCost[(int)type] = UnPassCost;
	}

	/// <summary>
	/// 指定のEdgeTypeのエッジを通行可能か.
	/// </summary>
	/// <param name="type">Edge type.</param>
	public bool IsPass( EdgeType type ) {
		return passFlg[(int)type];
	}

	/// <summary>
	/// 指定のEdgeTypeのエッジを通行した時の値段.
	/// </summary>
	public float GetPassCost( EdgeType type ) {
		return edgePassCost[(int)type];
	}
}

}
