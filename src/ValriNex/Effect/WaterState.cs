/*
 * Plays water splash effects for a figure while it is in water, and returns control to the sibling
 * GroundState once no water feature is entered. Activation clears leftover exit splashes,
 * subscribes to feature changes and water animation events, and plays an entry splash if the body
 * is in the camera's view volume. Deactivation removes those subscriptions and, when visible,
 * plays two exit splashes. Their references are kept so that the next ClearExitSplash call can
 * stop and destroy them.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.Effect
{
	public class WaterState : StateNode
	{
		private ParamAccessor a;

		private bool activeFlg;
		/// <summary>
		/// These are held after deactivation so that re-entering water stops them before the entry
		/// splash plays.
		/// </summary>
		private FigureBodyEffect exitSplash1;
		private FigureBodyEffect exitBodySplash2;

		public WaterState( ParamAccessor _a )
		{
			a = _a;
		}

		public override void OnActive( StateTransitionInfo info )
		{
			ClearExitSplash();
			activeFlg = true;
			a.featureReceivers.onChange += OnChangeFreatureReceiver;
			a.figureAnimationEvent.onWaterEffect += OnWaterEffect;

			if (a.tool.actionToolCamera.InViewVolume(a.figure.bodyPosition)) {
				// The effect is used without a null check here, unlike the ground effect path.
				FigureBodyEffect enterSplash = a.tool.effectMaker.MakeWaterEffect<FigureBodyEffect>("ENTERSPLASH", true);
				enterSplash.targetFigure = a.figure;
				enterSplash.PlayAndDestroy();
			}
		}

		public override void OnDeactive( StateTransitionInfo info )
		{
			ClearExitSplash();
			activeFlg = true;
			a.figureAnimationEvent.onWaterEffect -= OnWaterEffect;
			a.featureReceivers.onChange -= OnChangeFreatureReceiver;

			if (a.tool.actionToolCamera.InViewVolume(a.figure.bodyPosition)) {
				exitSplash1 = a.tool.effectMaker.MakeWaterEffect<FigureBodyEffect>("EXITSPLASH", true);
				exitSplash1.targetFigure = a.figure;
				exitSplash1.PlayAndDestroy();
				exitBodySplash2 = a.tool.effectMaker.MakeWaterEffect<FigureBodyEffect>("EXITBODYSPLASH", true);
				exitBodySplash2.targetFigure = a.figure;
				exitBodySplash2.PlayAndDestroy();
			}
		}

		void OnChangeFreatureReceiver( FeatureReceivers receivers )
		{
			if (!activeFlg) {
				return;
			}

			// When the figure no longer counts as entered in any water feature, control goes back
			// to GroundState.
			if (!receivers.EnteredFeatureFromType(FeatureType.Water)) {
				this.GetSibling<GroundState>().SetCurrent(null);
				return;
			}
		}

		void OnWaterEffect( string effectid )
		{
			if (!activeFlg) {
				return;
			}

			if (string.IsNullOrEmpty(effectid)) {
				return;
			}

			if (!a.tool.actionToolCamera.InViewVolume(a.figure.bodyPosition)) {
				return;
			}

			// The animation event's id is passed straight through as the effect name.
			FigureBodyEffect enterSplash = a.tool.effectMaker.MakeWaterEffect<FigureBodyEffect>(effectid, true);
			enterSplash.targetFigure = a.figure;
			enterSplash.PlayAndDestroy();
		}

		/// <summary>
		/// Each splash is stopped, its GameObject is destroyed and its field is set to null, so a
		/// second call does nothing.
		/// </summary>
		void ClearExitSplash()
		{
			if (exitSplash1 != null) {
				exitSplash1.Stop();
				GameObject.Destroy(exitSplash1.gameObject);
				exitSplash1 = null;
			}
			if (exitBodySplash2 != null) {
				exitBodySplash2.Stop();
				GameObject.Destroy(exitBodySplash2.gameObject);
				exitBodySplash2 = null;
			}
		}
	}
}
