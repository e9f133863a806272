/*
 * Declares an enum naming a few common sound effects.
 */
using UnityEngine;
using Prirerex;

public class GeneSound : MonoBehaviour {

	//--------------------------------------------------
	// enumは代表的なやつだけでよい
	// その他はDefSoundSE.cs（あるいはCSV直接）で定義してください

	public enum SE {
		OK,

		CLICK,

		CANCEL,
		UP,
		DOWN,
		SELECT,
	}


}
