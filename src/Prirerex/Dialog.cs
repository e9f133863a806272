using System;
using System.Collections;
using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// A dialog: shown under a DialogParent and taken off when hidden (optionally destroyed).
	/// A UIShowHideAnim on the same object animates showing and hiding.
	/// Sends OnDialogShowAnimationEnd, OnDialogHideAnimationStart, OnDialogHideAnimationEnd and OnDialogRemoved to its object.
	/// </summary>
	public class Dialog : MonoBehaviour
	{
		public enum State
		{
			Hide,
			Show,
			Showing,
			Hiding,
		}

		/// <summary>
		/// A size well beyond the screen.
		/// </summary>
		const int GrayOutSize = 10000;

		/// <summary>
		/// Whether, while shown, what is behind is darkened and touches to it are blocked.
		/// </summary>
		public bool backgroundGrayOut = true;

		FrameCoroutine frameCoroutine;
		bool destroyAfterHide;
		TouchColliderPanel grayOutPanel;

		/// <summary>
		/// The DialogParent it is under.
		/// </summary>
		public DialogParent dialogParent{
			get;
			private set;
		}

		public State state{
			get;
			private set;
		}

		void OnDestroy()
		{
			if(frameCoroutine != null){
				frameCoroutine.Clear();
			}

			if(dialogParent != null){
				dialogParent.RemoveDialog(this);
			}
		}

		/// <summary>
		/// Shows the dialog under dialogparent; sends OnDialogShowAnimationEnd when the show animation ends.
		/// </summary>
		public void Show(DialogParent dialogparent)
		{
			Log.Assert(dialogparent != null, "dialogparentがnull hierarchy:{0}", Util.GetHierarchyPath(gameObject));

			if(dialogParent != null && dialogParent != dialogparent){
				dialogParent.RemoveDialog(this);
			}

			dialogParent = dialogparent;
			destroyAfterHide = false;

			Util.AddChildKeepLocalParam(dialogparent.gameObject, gameObject);
			gameObject.SetActive(true);

			dialogparent.AddDialog(this);

			ShowGrayOut();

			StartAnimation(ShowAnimation());
		}

		/// <summary>
		/// Hides; destroys afterwards when destroy.
		/// </summary>
		public void Hide(bool destroy = false)
		{
			// Asking again while hiding only adds the destroy.
			if(state == State.Hiding)
			{
				destroyAfterHide |= destroy;
				return;
			}

			if(state == State.Hide)
			{
				if(destroy){
					Destroy(gameObject);
				}
				return;
			}

			destroyAfterHide = destroy;

			StartAnimation(HideAnimation());
		}

		/// <summary>
		/// Hides and destroys.
		/// </summary>
		public void HideAndDestroy()
		{
			Hide(true);
		}

		//////////////////////////////////////////////////////////////////

		void StartAnimation(IEnumerator animation)
		{
			if(frameCoroutine == null){
				frameCoroutine = new FrameCoroutine();
			}

			frameCoroutine.Clear();

			// The first step runs now, so the state changes within the call.
			if(animation.MoveNext()){
				frameCoroutine.Start(animation);
			}
		}

		/// <summary>
		/// Puts a darkened full-screen panel below the dialog's lowest panel.
		/// </summary>
		void ShowGrayOut()
		{
			if(backgroundGrayOut == false || grayOutPanel != null)
				return;

			grayOutPanel = TouchColliderPanel.Make(gameObject, PanelUtil.UnusedPrevPanelDepth(gameObject));

			UITexture black = grayOutPanel.gameObject.AddComponent<UITexture>();
			black.color = new Color(0f, 0f, 0f, 0.5f);
			black.width = GrayOutSize;
			black.height = GrayOutSize;
		}

		void HideGrayOut()
		{
			if(grayOutPanel == null)
				return;

			Util.DestroyAndMoveRoot(grayOutPanel.gameObject);
			grayOutPanel = null;
		}

		IEnumerator ShowAnimation()
		{
			state = State.Showing;

			UIShowHideAnim anim = GetComponent<UIShowHideAnim>();
			bool animend = false;

			if(anim != null){
				anim.Show(() => { animend = true; });
			}
			else{
				// Without an animation the show ends on the next frame, after the caller has set up
				// the dialog.
				animend = true;
				yield return null;
			}

			while(animend == false)
				yield return null;

			state = State.Show;
			SendMessage("OnDialogShowAnimationEnd", SendMessageOptions.DontRequireReceiver);
		}

		IEnumerator HideAnimation()
		{
			state = State.Hiding;
			SendMessage("OnDialogHideAnimationStart", SendMessageOptions.DontRequireReceiver);

			UIShowHideAnim anim = GetComponent<UIShowHideAnim>();
			bool animend = false;

			if(anim != null && gameObject.activeInHierarchy){
				anim.Hide(() => { animend = true; });
			}
			else{
				animend = true;
			}

			while(animend == false)
				yield return null;

			state = State.Hide;
			SendMessage("OnDialogHideAnimationEnd", SendMessageOptions.DontRequireReceiver);
			// Sent while the object is still active: the dialogs' end actions wait for it.
			SendMessage("OnDialogRemoved", SendMessageOptions.DontRequireReceiver);

			HideGrayOut();
			gameObject.SetActive(false);

			if(dialogParent != null){
				dialogParent.RemoveDialog(this);
			}

			if(destroyAfterHide){
				Destroy(gameObject);
			}
		}
	}
}
