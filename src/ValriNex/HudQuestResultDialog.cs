/*
 * Wraps a Dialog prefab that shows a quest result with one back button. MakeDialog loads and
 * instantiates the prefab, and Show stores a completion callback, copies the parent's layer and
 * opens the dialog. Clicking the button hides the dialog and then runs that callback.
 */
using UnityEngine;
using System;
using Game;
using Prirerex;

namespace ValriNex
{
	public class HudQuestResultDialog : MonoBehaviour
	{
		Dialog dialog;
		Action endAction;
		

		// Initialize
		void Awake() {
			dialog = Util.GetComponent<Dialog>(gameObject);

			UIEventListener.Get( Util.Find(gameObject,"ButtonBack") ).onClick += OnClickNext;
		}


		public void Show( DialogParent parent, Action end ) {
			endAction = end;
			
			Util.SetLayerRecursive( gameObject, parent.gameObject.layer );

			dialog.Show( parent );
		}


		void OnClickNext( GameObject go ) {
			dialog.Hide( true );

			// The callback is optional, so Show may be given null.
			if( endAction != null ) {
				endAction();
			}
		}


		// Public

		public static HudQuestResultDialog MakeDialog() {
			var go = Util.ResourceInstantiate<GameObject>( "ActionPart/Prefab/Dialog/QuestResultDialog" );
			return Util.GetComponent<HudQuestResultDialog>( go );
		}
	}
}
