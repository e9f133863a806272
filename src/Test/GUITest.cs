using UnityEngine;
using ValriNex;
using Prirerex;

namespace Test{
	/// <summary>
	/// GUIテスト
	/// </summary>
	public class GUITest : MonoBehaviour 
	{
		/// <summary>
		/// 開始時の処理です。
		/// </summary>
		void Awake ()
		{
		}
	}
}
