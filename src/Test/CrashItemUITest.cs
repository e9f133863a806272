/*
 * Test scene for a shattering item UI. Debug buttons restart the logic clock and start the item's
 * 10 second countdown, hide the item, or run a 0.25 second alpha fade out or in.
 */
using UnityEngine;
using ValriNex;
using Prirerex;

namespace Test{
	/// <summary>
	/// 砕け散るアイテムテスト
	/// </summary>
	public class CrashItemUITest : MonoBehaviour {


		private DebugGUI 					debugGUI;
		private CrashItemUI					crashItemUI;
		private SpriteRenderer				spriteRenderer;
		private JobAlphaFade				jobFade;

		/// <summary>
		/// 実行開始時の処理です。
		/// </summary>
		void Start () 
		{
			this.spriteRenderer = Prirerex.Util.FindAndGetComponent<SpriteRenderer>		(gameObject, "SkullTower", true);
			this.crashItemUI	= Prirerex.Util.FindAndGetComponent<CrashItemUI>(gameObject, "CrashItemUI", true);
			this.debugGUI		= gameObject.AddComponent<DebugGUI>();

			this.debugGUI.AddButton ("Start", () => {
				// The clock is restarted on every press, before the countdown is given that clock.
				Logic.logicTime.Start();
				this.crashItemUI.StartCountDown(Logic.logicTime, 10.0f, null);
			});
			
			this.debugGUI.AddButton ("Hide", () => {
				this.crashItemUI.Hide();
			});
			
			this.debugGUI.AddButton ("FadeOut", () => {
				if (jobFade != null)
				{
					// Any previous fade job is cleared before a new one replaces it in jobFade.
					jobFade.Clear();
				}
				
				jobFade = new JobAlphaFade();
				jobFade.fadeTime = 0.25f;
				jobFade.SetFadeOut();
				jobFade.endCallback = () => {};
				jobFade.Start();
			});

			this.debugGUI.AddButton ("FadeIn", () => {
				if (jobFade != null)
				{
					jobFade.Clear();
				}
				
				jobFade = new JobAlphaFade();
				jobFade.fadeTime = 0.25f;
				jobFade.SetFadeIn();
				jobFade.endCallback = () => {};
				jobFade.Start();
			});
		}
	}
}
