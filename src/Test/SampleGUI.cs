using UnityEngine;
using ValriNex;
using Prirerex;

namespace Test{
	/// <summary>
	/// GUIサンプル
	/// </summary>
	public class SampleGUI : MonoBehaviour 
	{
		/// <summary>
		/// 開始時の処理です。
		/// </summary>
		void Awake ()
		{
		}
	}
}
