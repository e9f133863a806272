/*
 * Asks whether to retreat or continue through a Dialog with two buttons. Each button hides the
 * dialog and then reports which button was pressed through the callback stored by Show. Hide
 * closes the dialog without reporting any choice.
 */
using UnityEngine;
using System;
using Game;
using Prirerex;

namespace ValriNex
{
	[RequireComponent(typeof(Dialog))]
	public class HudRetreatConfirmDialog : MonoBehaviour
	{
		Dialog dialog;
		Action<Button> endAction;
		
		// ボタン種類
		public enum Button {
			/// <summary>
			/// Values passed to the Show callback to say which button was clicked.
			/// </summary>
			Retreat,
			Continue
		}

		// Initialize
		void Awake() {
			dialog = Util.GetComponent<Dialog>(gameObject);

			UIEventListener.Get( Util.Find(gameObject,"ButtonRetreat") ).onClick += OnClickRetreat;
			UIEventListener.Get( Util.Find(gameObject,"ButtonContinue") ).onClick += OnClickContinue;
		}


		public void Show( DialogParent parent, Action<Button> end ) {
			endAction = end;
			
			Util.SetLayerRecursive( gameObject, parent.gameObject.layer );

			dialog.Show( parent );
		}


		public void Hide() {
			// Nulling the callback first means that closing from code never reports Retreat or
			// Continue.
			endAction = null;
			dialog.HideAndDestroy();
		}
		

		void OnClickRetreat( GameObject go ) {
			// Each click hides the dialog first and then runs the callback, so the callback sees
			// the dialog already hiding.
			dialog.Hide( true );

			if( endAction != null ) {
				endAction( Button.Retreat );
			}
		}


		void OnClickContinue( GameObject go ) {
			dialog.Hide( true );

			if( endAction != null ) {
				endAction( Button.Continue );
			}
		}


		// Public
		
		public static HudRetreatConfirmDialog MakeDialog() {
			var go = Util.ResourceInstantiate<GameObject>( "ActionPart/Prefab/Dialog/Quest/RetreatConfirmDialog" );
			return Util.GetComponent<HudRetreatConfirmDialog>( go );
		}
		

	}
}
