/*
 * Front end for the fleet scene's "Anim" child. It forwards Initialize, MoveStart and Clear to the
 * FleetEffectController it adds there, and it sets triggers and integer parameters on that child's
 * Animator. Initialize must come before MoveStart, because the controller only gets its tool and
 * event list in Initialize.
 */
namespace ValriNex
{
	using UnityEngine;
	using Prirerex;

	public class FleetAnim : MonoBehaviour 
	{
		private Animator				mAnimator;
		private FleetEffectController	fleetEffectController;


		void Awake()
		{
			var anim					= Util.Find(gameObject, "Anim");
			fleetAnimEvent				= Util.GetComponent<FleetAnimEvent>(anim);
			fleetEffectController		= Util.AddComponentIfNotExist<FleetEffectController>(anim);
		}

		public void Initialize(ActionTool tool)
		{
			fleetEffectController.Initialize(tool);
		}

		/// <summary>ゲームはじめたとき</summary>
		public void MoveStart()
		{
			fleetEffectController.MoveStart();
		}

		/// <summary>空になる時用の掃除.</summary>
		public void Clear()
		{
			fleetEffectController.MoveEnd();
		}


		/// <summary>Ship全体を表示.</summary>
		public void ShipsFrameIn()
		{
			animator.SetTrigger("shipsFrameInTrigger");
		}

		public void FighterFrameIn()
		{
			animator.SetTrigger("fighterFrameInTrigger");
		}

		/// <summary>ファイターのシャッフル</summary>
		/// <param name="shipindex">シップ番号</param>
		/// <param name="shufflepattern">交換パターン</param>
		public void Shuffle(int shipindex, int shufflepattern)
		{
			// The modulo caps the pattern for each ship: index 0 always yields 0, and indexes 1
			// and 2 yield 0 or 1, e.g. pattern 5 on ship 2 becomes 1. A negative pattern stays
			// negative under C# %, e.g. -3 gives -1.
			switch(shipindex) {
				case 0: shufflepattern %= 1; break;
				case 1: shufflepattern %= 2; break;
				case 2: shufflepattern %= 2; break;
				// Out-of-range indexes log and return before any Animator parameter changes.
				default: Log.Error("範囲外 shipindex:{0}", shipindex); return;
			}

			animator.SetInteger("attackShipIndex", shipindex);
			animator.SetInteger("shufflePatternIndex", shufflepattern);
			animator.SetTrigger("shuffleTrigger");
		}


		//==================================================
		//public 
		//==================================================

		public FleetAnimEvent			fleetAnimEvent { get; private set; }
		public Animator					animator {
			get {
				// mAnimator is not set in Awake, so the first access of this property performs the
				// Find.
				if(mAnimator == null) {
					mAnimator = Util.Find(gameObject, "Anim").GetComponent<Animator>();
				}
				return mAnimator;
			}
		}
	}
}
