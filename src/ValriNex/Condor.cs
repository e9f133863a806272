/*
 * Drives a condor Animator by mapping each AnimType value to an integer "state" parameter, 1 to 3,
 * that the controller's transitions read.
 */
namespace ValriNex
{
	using UnityEngine;
	using Prirerex;

	public class Condor : MonoBehaviour 
	{
		private Animator 		animator;

		void Awake()
		{
			animator	= Util.GetComponent<Animator>(gameObject);


		}

		public enum AnimType
		{
			Wait,
			Flap,
			Leaning,
		}

		public void SetAnimation(AnimType anim)
		{
			// While the object is inactive in the hierarchy nothing is set, and no later call
			// replays the skipped state.
			if(gameObject.activeInHierarchy == false) {
				return;
			}

			switch(anim) {
				case AnimType.Wait:
					animator.SetInteger("state", 1);
					break;
				case AnimType.Flap:
					animator.SetInteger("state", 2);
					break;
				case AnimType.Leaning:
					animator.SetInteger("state", 3);
					break;
				default:
					Log.Error("不明なタイプ {0}", anim);
					break;
			}

		}
	}
}
