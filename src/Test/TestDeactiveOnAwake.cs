/*
 * Hides its own game object on Awake unless useFlg is false.
 */
using UnityEngine;
using Prirerex;

namespace Test
{
	/// <summary>
	/// 起動時にゲームオブジェクトを非アクティブにします。
	/// </summary>
	public class TestDeactiveOnAwake : MonoBehaviour
	{
		public bool useFlg = true;

		void Awake()
		{
			if (useFlg) gameObject.SetActive(false);
		}
	}
}
