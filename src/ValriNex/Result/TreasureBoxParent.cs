/*
 * Coordinates the numbered TreasureBox children on the result screen. SetTreasureBoxes pairs them
 * with data, and only the first min(boxes, infos) pairs take part in showing, opening, skipping
 * and the status checks. OpenAllTreasureBoxes runs a coroutine that opens the boxes one by one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prirerex;

namespace ValriNex.Result {
public class TreasureBoxParent : MonoBehaviour {
	// 定数メンバー ------------------------------
	[Header("宝箱を自動的に開くときの間隔(秒)")]
	public float treasureBoxOpenPitch = 0.5f;		// 自動的に宝箱を開くときの1個ごとの間隔

	// Awake ------------------------------
	void Awake() {
		allOpenFlg = false;
		frameCoroutine = new FrameCoroutine();
		treasureBoxes = Util.FindComponentsNumbering<TreasureBox>( gameObject, "TreasureBox{0}", true );
	}

	void OnDestroy() {
		if( null != frameCoroutine ) {
			frameCoroutine.Clear();
		}
	}

	/// <summary>
	/// This must run before the other public methods, which read treasureInfos. Infos or boxes
	/// beyond the shorter length are ignored.
	/// </summary>
	public void SetTreasureBoxes( CharacterDataMaker maker, TreasureInfo[] treasureinfo ) {
		treasureInfos = treasureinfo;
		for( int i=0; i<treasureinfo.Length && i<treasureBoxes.Length; i++ ) {
			treasureBoxes[i].SetTreasureInfo( maker, treasureinfo[i] );
		}
	}

	/// <summary>
	/// 宝箱の数表示
	/// </summary>
	/// <param name="n">開放する数</param>
	public void SetShowTreasureBoxCount( int n ) {
		// With n = 3, 5 infos and 4 boxes, boxes 0 to 2 are shown. Boxes already shown are
		// skipped, so calling again with a larger n only adds the new ones.
		for( int i=0; i<n && i<treasureInfos.Length && i<treasureBoxes.Length; i++ ) {
			if( !treasureBoxes[i].showAnimationFlg ) {
				treasureBoxes[i].StartShowAnimation();
			}
		}
	}

	/// <summary>
	/// まだ開いていない宝箱を全開放
	/// </summary>
	public void OpenAllTreasureBoxes( System.Action end = null ) {
		// Setting the flag first makes ExistsClosedTreasureBox report false at once, even while
		// later boxes are still waiting their turn.
		allOpenFlg = true;
		frameCoroutine.Clear();
		frameCoroutine.Start( OpenAllTreasureBoxesCoroutine( end ) );
	}

	/// <summary>
	/// 開いていない宝箱がまだあるか
	/// </summary>
	/// <returns><c>true</c>, if closed treasure box was existsed, <c>false</c> otherwise.</returns>
	public bool ExistsClosedTreasureBox() {
		if( allOpenFlg ) { return false; }
		for( int i=0; i<treasureBoxes.Length && i<treasureInfos.Length; i++ ) {
			if( !treasureBoxes[i].openAnimationFlg ) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 宝箱オープン中か
	/// </summary>
	public bool ExistsOpeningTreasureBox() {
		for( int i=0; i<treasureBoxes.Length && i<treasureInfos.Length; i++ ) {
			if( treasureBoxes[i].openAnimationFlg && !treasureBoxes[i].endOpenAnimation ) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// オープン中の宝箱をスキップ
	/// </summary>
	public void SkipOpeningTreasureBox() {
		for( int i=0; i<treasureBoxes.Length && i<treasureInfos.Length; i++ ) {
			// SkipOpenAnimation also opens boxes that have not been opened yet, so this finishes
			// every paired box. A running open-all coroutine keeps going, but its later
			// StartOpenAnimation calls return at once.
			treasureBoxes[i].SkipOpenAnimation();
		}
	}

	private IEnumerator OpenAllTreasureBoxesCoroutine( System.Action end ) {
		for( int i=0; i<treasureBoxes.Length && i<treasureInfos.Length; i++ ) {
			if( i != 0 ) {
				// The wait uses unscaled time, so Time.timeScale does not stretch the gap. With a
				// pitch of 0.5 and three boxes, they open at 0, about 0.5 and about 1.0 seconds.
				float t = 0;
				while( t < treasureBoxOpenPitch ) {
					t += Time.unscaledDeltaTime;
					yield return 0;
				}
			}
			treasureBoxes[i].StartOpenAnimation();
		}
		// end runs once every box has started opening.
		if( end != null ) { end(); }
	}

	// メンバー変数 ------------------------------
	private TreasureBox[] treasureBoxes;
	private TreasureInfo[] treasureInfos;
	private FrameCoroutine frameCoroutine;
	private bool allOpenFlg;
}}
