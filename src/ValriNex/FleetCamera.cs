/*
 * Fleet camera that shakes by setting the "shake" trigger on its own Animator, and for
 * ActionToolCamera reports every point as inside the view.
 */
namespace ValriNex
{
	using UnityEngine;
	using Prirerex;

	public class FleetCamera : MonoBehaviour, ActionToolCamera 
	{
		private Animator animator;

		void Awake()
		{
			animator = Util.GetComponent<Animator>(gameObject);	
		}

		//揺らすアニメーション開始.
		public void StartShakeAnimation()
		{
			animator.SetTrigger("shake");
		}


		#region ActionToolCamera
		public bool InViewVolume(Vector3 p, float vx, float vy)
		{
			return true;
		}

		public void StartAnimation(string type)
		{
			
		}
		#endregion

	}
}
