/*
 * Raises and lowers the "view" flag on the TalkBG animator in answer to the start and hide
 * messages that SkitRoot sends with SendMessage.
 */
using UnityEngine;

namespace Game
{
	using Prirerex;

	//-------------------------------------------------------
	public class SkitPyramidProcess : MonoBehaviour
	{
		Animator animator;
		bool startFlg;

		//MARK:unity method------------------------------------
		private void Awake()
		{
			animator = Util.FindAndGetComponent<Animator>( gameObject, "TalkBG" );
		}

		//MARK:send message------------------------------------
		private void OnSkitDialogHide()
		{
			// A hide only acts after a start and only once per start.
			if( !startFlg ) return;
			startFlg = false;
			animator.SetBool("view", false);
		}

		private void OnSkitStart()
		{
			startFlg = true;
			animator.SetBool("view", true);
		}
	}
}
