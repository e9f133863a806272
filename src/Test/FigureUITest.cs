/*
 * HP gauge test. It builds the gauge with a maximum of 100 and adds buttons that animate it to 0,
 * 50 or 100. After one second it snaps the gauge to 0 and animates it up to 80.
 */
using UnityEngine;
using ValriNex;
using Prirerex;

namespace Test 
{
	/// <summary>
	/// HP表示テスト
	/// </summary>
	public class FigureUITest : MonoBehaviour 
	{
    	private DebugGUI					debugGUI;
		private FigureUI					figureUI;
		private WaitTimerSecond				waitTimer;

		/// <summary>
		/// 開始時
		/// </summary>
		void Start () 
		{
			this.waitTimer = new WaitTimerSecond();
			this.debugGUI  = gameObject.AddComponent<DebugGUI>();
			this.figureUI  = Prirerex.Util.FindAndGetComponent<FigureUI>(gameObject, "FigureUI", true);
			
			// MakeHPGauge runs first because every later call uses hpGauge.
			this.figureUI.MakeHPGauge();
			this.figureUI.hpGauge.SetMaxHP(100);
		
			this.debugGUI.AddButton("HPGauge Anim 0", () => {
				this.figureUI.hpGauge.SetHP(0, true);
			});
			
			this.debugGUI.AddButton("HPGauge Anim 50", () => {
				this.figureUI.hpGauge.SetHP(50, true);
			});
			
			this.debugGUI.AddButton("HPGauge Anim 100", () => {
				this.figureUI.hpGauge.SetHP(100, true);
			});
		
			this.waitTimer.Start(1.0f, (n) => {
				this.figureUI.hpGauge.SetHP(0, false);
				this.figureUI.hpGauge.SetHP(80, true);
			});
		}
	}
}
