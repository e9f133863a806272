/*
 * Moves a title in or out through the Animator bool "down": StartDown sets it true, StartUp sets
 * it false.
 */
namespace ValriNex
{
	using UnityEngine;
	using Prirerex;

	public class GRScreenTitle : MonoBehaviour 
	{
		private Animator animator;

		void Awake()
		{
			animator = Util.GetComponent<Animator>(gameObject);
		}

		public void StartDown()
		{
			animator.SetBool("down", true);
		}

		public void StartUp()
		{
			animator.SetBool("down", false);
		}
	}
}
