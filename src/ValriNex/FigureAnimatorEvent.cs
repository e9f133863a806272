/*
 * Forwards animation-driven effect calls to listeners. Each effect method evaluates its string
 * through the base class's EvalEventExpression, then passes the shared effectIDValue that
 * evaluation leaves behind to the matching event. Weapon visibility uses one boolean event, and
 * etc, sound and camera calls go to the base class parsers.
 */
using UnityEngine;


using Prirerex;


namespace ValriNex {
	public class FigureAnimatorEvent : ActionAnimatorEvent {

		public FigureAnimatorEvent() {
		}


		// actionでよんでるだけって書いた方がステップ踏めて見やすそうだが
		// どこがstateイベントで、どこからアニメーションイベント呼んでいるのか見えなくなりそう

		// 武器の表示
		public event System.Action<bool> onShowWeapon;


		// さまざまなエフェクトをだす。プレイヤーの足のエフェクトとか
		// エフェクトがでるタイミングをstateで制御できる
		public event System.Action<string> onGroundEffect;

		// がしゃーんとか
		public event System.Action<string> onWaterEffect;
		
		public event System.Action<string> onAttackEffect;


		public event System.Action<string> onVoiceEffect;




		public void ShowWeapon() {
			// Show and hide share onShowWeapon, passing true and false respectively.
			if (this.onShowWeapon != null) {
				this.onShowWeapon.Invoke(true);
			}
		}

		public void HideWeapon() {
			if (this.onShowWeapon != null) {
				this.onShowWeapon.Invoke(false);
			}
		}


		public void GroundEffect(string expr)
		{
			// The expression is evaluated only when someone listens. The result is read from a
			// static field right after evaluation, so the two steps must stay together.
			if (this.onGroundEffect != null) {

				ActionAnimatorEvent.EvalEventExpression(expr);

				this.onGroundEffect(ActionAnimatorEvent.effectIDValue);
			}
		}

		public void AttackEffect(string expr) {
			if (this.onAttackEffect != null) {

				ActionAnimatorEvent.EvalEventExpression(expr);
				
				this.onAttackEffect(ActionAnimatorEvent.effectIDValue);
			}
		}



		public void WaterEffect(string expr)
		{
			if (this.onWaterEffect != null) {

				ActionAnimatorEvent.EvalEventExpression(expr);
				
				this.onWaterEffect(ActionAnimatorEvent.effectIDValue);
			}
		}

		public void VoiceEffect(string expr)
		{
			if (this.onVoiceEffect != null) {

				ActionAnimatorEvent.EvalEventExpression(expr);
				
				this.onVoiceEffect(ActionAnimatorEvent.effectIDValue);
			}
		}

		public void EtcEffect(string expr)
		{
			this.ParseEtcEffect(expr);
		}

		// SE再生
		public void SEEffect(string expr)
		{
			this.ParseSEEffect(expr);
		}

		// カメラの描き方を変える。カメラの内部で保持する再帰的なリストを作ればいい
		public void CameraEffect(string str)
		{
			this.ParseCameraEffect(str);
		}
	}
}
