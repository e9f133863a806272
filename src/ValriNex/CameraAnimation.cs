/*
 * Fires Animator triggers by name; the Animator is fetched in Awake, so StartAnimation works only
 * after Awake.
 */
using UnityEngine;

namespace ValriNex {
[RequireComponent(typeof(Animator))]
public class CameraAnimation : MonoBehaviour
{
	Animator mAnimator;

	void Awake ()
	{
		mAnimator = Prirerex.Util.GetComponent<Animator> (gameObject, true);		
	}

	public void StartAnimation (string cmd)
	{
		mAnimator.SetTrigger (cmd);
	}
}
}
