/*
 * Shows the skull count on a counting label and plays a get animation in a loop while the label is
 * still counting. StartAnim queues the animator job with itself as the end callback, so each run
 * ends by checking whether to start the next.
 */
using UnityEngine;
using Game;
using Prirerex;

namespace ValriNex
{
	public class HudSkullCounter : MonoBehaviour
	{
		LabelCountAnim labelCount;
		JobLinear jobLinear;
		AnimatorPlayer animatorPlayer;
		
		// Initialize
		void Awake() {
			jobLinear = new JobLinear();
			labelCount = Util.FindAndGetComponent<LabelCountAnim>(gameObject,"LabelCounter");
			animatorPlayer = Util.AddComponentIfNotExist<AnimatorPlayer>( Util.Find(gameObject,"Anim") );
		}

		public void SetCounter( int n, bool anim ) {
			labelCount.SetValue( n, anim );
			StartAnim();
		}
		
		public void Clear() {
			// Clears any queued animation job and sets the label to 0 without animation.
			jobLinear.Clear();
			labelCount.SetValue( 0, false );
		}

		// loop用関数
		public void StartAnim() {
			// The busy check stops a second loop from starting when SetCounter is called during an
			// animation. The label check ends the loop once the count has finished.
			if( jobLinear.nowBusy ) return;
			if( !labelCount.nowAnimation ) return;
			
			var animJob = new JobAnimator();
			animJob.animatorPlayer = animatorPlayer;
			animJob.playStateName = "SkullGetCountAnim";
			animJob.endCallback = StartAnim;
			jobLinear.Add( animJob );
			jobLinear.Start();
		}
	}
}
