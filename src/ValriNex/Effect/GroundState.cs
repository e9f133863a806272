/*
 * Plays ground effects for a figure while it is on land, and hands control to the sibling
 * WaterState when the figure enters a water feature. OnActive subscribes to the animation and
 * feature-change events and OnDeactive removes those subscriptions. activeFlg makes both handlers
 * do nothing while the state is inactive.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.Effect
{
	public class GroundState : StateNode
	{
		private ParamAccessor a;

		private bool activeFlg;

		public GroundState( ParamAccessor _a )
		{
			a = _a;
		}

		public override void OnActive( StateTransitionInfo info )
		{
			activeFlg = true;
			a.figureAnimationEvent.onGroundEffect += OnGroundEffect;
			a.featureReceivers.onChange += OnChangeFreatureReceiver;
		}

		public override void OnDeactive( StateTransitionInfo info )
		{
			activeFlg = false;
			a.figureAnimationEvent.onGroundEffect -= OnGroundEffect;
			a.featureReceivers.onChange -= OnChangeFreatureReceiver;
		}

		void OnChangeFreatureReceiver( FeatureReceivers receivers )
		{
			if (!activeFlg) {
				return;
			}

			// Wade.
			if (receivers.EnteredFeatureFromType(FeatureType.Water)) {
				// Entering water passes control to WaterState, and nothing further runs here.
				this.GetSibling<WaterState>().SetCurrent(null);
				return;
			}
		}

		void OnGroundEffect( string effectid )
		{
			if (!activeFlg) {
				return;
			}

			// A figure with no grounded effect category produces no ground effects at all.
			if (string.IsNullOrEmpty(a.figure.groundCheck.groundedEffectCategory)) {
				return;
			}
			if (string.IsNullOrEmpty(effectid)) {
				return;
			}

			if (!a.tool.actionToolCamera.InViewVolume(a.figure.bodyPosition)) {
				return;
			}

			// The result may be null, so the effect is only bound and played when one was made.
			FigureBodyEffect effect = a.tool.effectMaker.MakeGroundEffect(a.figure.groundCheck.groundedEffectCategory, effectid, false);
			if (effect != null) {
				effect.targetFigure = a.figure;
				effect.PlayAndDestroy();
			}
		}
	}
}
