/*
 * Finds the SkitRoot under the SkitRootPrayer child and, from a WaitTimerFrame callback started
 * with 5, reports the scene load as finished to AssetResourceSceneLoader; OnDestroy clears that
 * timer.
 */
using UnityEngine;

namespace Game
{
	using Prirerex;

	//-------------------------------------------------------
	//MARK:SkitUI class------------------------------------
	/// <summary>
	/// Skit画面の制御
	/// </summary>
	public class SkitUI : MonoBehaviour
	{
		WaitTimerFrame waitTimerFrame;
		public SkitRoot skitRoot { get; private set; }

		//MARK:unity method------------------------------------
		private void Awake()
		{
			waitTimerFrame = new WaitTimerFrame();
			skitRoot = Util.FindAndGetComponent<SkitRoot>(gameObject, "SkitRootPrayer");
			waitTimerFrame.Start( 5, (int _n)=> {
				AssetResourceSceneLoader.InvokeStageSceneLoadEnd(gameObject);
			});
		}

		private void OnDestroy()
		{
			if( waitTimerFrame != null ) waitTimerFrame.Clear();
		}
	}
}
