/*
 * Runs a tutorial overlay that types out messages, highlights a scene object, points an arrow at
 * it, and waits for a tap before moving on. Show must be called first: it stores the parent and
 * looks up the label, the "next" indicator and the button that every later method uses. A caller
 * sets a message, optionally with SetTarget and SetArrow, then SetTargetWait moves the target
 * object into the overlay's panel until it is tapped. The tap restores the object and advances
 * through OnNextButton, which raises onNextMessage for the next step. The Next button's single
 * click handler is swapped for each mode.
 */
using UnityEngine;

namespace Game
{  
	public class TutorialMessageDialog : MonoBehaviour
	{
		private Prirerex.Dialog				dialog;
		private Prirerex.DialogParent		dialogParent;
		public System.Action			onNextMessage;
		public System.Action			onEndMessage;
		private TypewriterLabel			typewriterLabel;
		private GameObject				nextIndicator;
		private UIButton				buttonNext;
		public TutorialTarget			target;
		public TutorialArrow			arrow;

		/// <summary>
		/// Must run before every other member: buttonNext, typewriterLabel and dialogParent stay
		/// null until here, and the lookups in Initialize need the dialog to be shown first.
		/// </summary>
		public void Show( Prirerex.DialogParent dialogparent )
		{
			dialog				= Prirerex.Util.GetComponent<Prirerex.Dialog>( this.gameObject );
			dialogParent		= dialogparent;

			// Moves the whole dialog hierarchy onto the parent's layer so it draws in the same
			// layer as the parent.
			Prirerex.Util.SetLayerRecursive( this.gameObject, dialogparent.gameObject.layer );

			dialog.Show( dialogparent );
			Initialize();
		}

		private void Initialize()
		{
			typewriterLabel		= Prirerex.Util.FindAndGetComponent<TypewriterLabel>( this.gameObject, "TutorialMessage/LabelMessage" );
			nextIndicator		= Prirerex.Util.Find( this.gameObject, "NextIndicator" );
			// The indicator and button stay hidden or disabled until a message is given through
			// SetLabelMessage or SetTargetLabel.
			nextIndicator.SetActive( false );

			buttonNext			= Prirerex.Util.FindAndGetComponent<UIButton>( this.gameObject, "ButtonNext" );
			GeneUtil._EventDelegate.Set( buttonNext.onClick, delegate ()
			{
				OnNextButton();
			});
			buttonNext.isEnabled = false;
		}

		/// <summary>
		/// Works in two taps. While text is still typing, a tap completes it at once and shows the
		/// indicator. A tap after typing ends disables the button, hides the indicator, clears the
		/// label and raises onNextMessage.
		/// </summary>
		private void OnNextButton()
		{
			if( typewriterLabel.nowTyping == true )
			{
				Prirerex.FadeSetActive.Get( nextIndicator ).SetActive( true );
				typewriterLabel.ShowSkip();
			}
			else
			{
				buttonNext.isEnabled = false;
				Prirerex.FadeSetActive.Get( nextIndicator ).SetActive( false );
				typewriterLabel.Show( string.Empty );
				if( onNextMessage != null )
				{
					onNextMessage();
				}
			}
		}

		public void SetLabelMessage( string text, System.Action end ) 
		{
			// Set replaces any handler bound earlier, such as the one from SetTargetLabel, so taps
			// go back to the two-step advance in OnNextButton.
			GeneUtil._EventDelegate.Set( buttonNext.onClick, new EventDelegate.Callback(OnNextButton) );
			buttonNext.isEnabled = true;

			// The indicator appears only once typing finishes, which shows that the next tap will
			// advance.
			typewriterLabel.Show( text, true, delegate()
			{
				Prirerex.FadeSetActive.Get( nextIndicator ).SetActive( true );
			});
		}

		public void SetMessagePos( int x, int y )
		{
			var obj				= Prirerex.Util.Find( this.gameObject, "TutorialMessage" );
			obj.transform.localPosition = new Vector3( x, y );
		}

		public void SkipLabelMessage()
		{
			typewriterLabel.ShowSkip();
			buttonNext.isEnabled = false;
		}

		public void ShowIndicator( bool flag = true )
		{
			Prirerex.FadeSetActive.Get( nextIndicator ).SetActive( flag );
		}

		/// <summary>
		/// Both ways of finishing the text lead to SetTargetWait: a tap while typing skips the
		/// rest, and natural completion disables the button so that only the highlighted target can
		/// advance.
		/// </summary>
		public void SetTargetLabel( string text, System.Action end ) 
		{
			GeneUtil._EventDelegate.Set( buttonNext.onClick, delegate ()
			{
				SkipLabelMessage();
				SetTargetWait();
			});
			buttonNext.isEnabled = true;

			typewriterLabel.Show( text, true, delegate()
			{
				buttonNext.isEnabled	= false;
				SetTargetWait();
			} );
		}

		/// <summary>
		/// Places the highlight over the active object called name. Its position is first taken in
		/// the dialog parent's local space. Its size is the widget bounds times 1.5, so a 100x40
		/// widget gets a 150x60 highlight. Explicit w and h replace that size only when both are
		/// non-zero.
		/// </summary>
		public void SetTarget( string name, int w = 0, int h = 0, System.Action end = null )
		{
			target				= Prirerex.Util.FindAndAddComponentIfNotExist<TutorialTarget>( this.gameObject, "ScreenEffect" );

			var obj				= Prirerex.Util.FindActive( name );
			Bounds bounds		= NGUIMath.CalculateRelativeWidgetBounds(obj.transform, obj.transform);

			Transform root		= dialogParent.transform;
			Vector3 pos			= root.InverseTransformVector(obj.transform.position - root.position);

			target.Init();

			// Objects on another layer are drawn by a different camera. Their position is
			// therefore mapped into screen space with that camera, back into world space with the
			// highlight's camera, and then into the highlight parent's local space. Only x and y
			// are taken from this, and z keeps its earlier value.
			if( obj.layer != target.gameObject.layer )
			{
				var beforecamera	= Prirerex.Util.FindNearestLayerCamera( null, obj );
				var cameracamera	= Prirerex.Util.FindNearestLayerCamera( null, target.gameObject );
				var beforePosition	= beforecamera.WorldToScreenPoint( obj.transform.position );
				var cameraPosition	= cameracamera.ScreenToWorldPoint( beforePosition );
				var localPosition	= target.transform.parent.worldToLocalMatrix.MultiplyPoint3x4(cameraPosition);
				pos.x				= localPosition.x;
				pos.y				= localPosition.y;
			}

			Vector3 size		= bounds.size * 1.5f;
			if( w != 0 && h != 0 )
			{
				size			= new Vector3(w, h);
			}
			target.SetTarget( obj, pos, size, end );
		}

		/// <summary>
		/// Uses a fixed rectangle with no target object. SetTargetWait then only shows the
		/// indicator and does not wait for an object tap.
		/// </summary>
		public void SetTarget( int x, int y, int w, int h, System.Action end = null )
		{
			target				= Prirerex.Util.FindAndAddComponentIfNotExist<TutorialTarget>( this.gameObject, "ScreenEffect" );
			var obj				= Prirerex.Util.FindActive( name );

			target.Init();
			target.SetTarget( null, new Vector3(x, y), new Vector3(w, h), end );
		}

		/// <summary>
		/// With no target object, only the indicator is shown. Otherwise the object is re-parented
		/// under the "TargetBase" panel at the same on-screen spot so it shows above the overlay
		/// and can be tapped. A one-shot click hook undoes the move and advances the tutorial.
		/// </summary>
		public void SetTargetWait()
		{
			if( target == null || target.target == null )
			{
				ShowIndicator();
				return;
			}

			var obj				= target.target;
			var uibase			= Prirerex.Util.FindAndGetComponent<UIPanel>( this.gameObject, "TargetBase" );
			Transform root		= obj.transform.parent;
			int layer			= obj.layer;

			Vector3 pos			= uibase.transform.InverseTransformVector(obj.transform.position - uibase.transform.position);
			if( obj.layer != uibase.gameObject.layer )
			{
				var beforecamera	= Prirerex.Util.FindNearestLayerCamera( null, obj );
				var cameracamera	= Prirerex.Util.FindNearestLayerCamera( null, uibase.gameObject );
				var beforePosition	= beforecamera.WorldToScreenPoint( obj.transform.position );
				var cameraPosition	= cameracamera.ScreenToWorldPoint( beforePosition );
				var localPosition	= uibase.transform.worldToLocalMatrix.MultiplyPoint3x4(cameraPosition);
				pos.x				= localPosition.x;
				pos.y				= localPosition.y;
			}
			// The original parent, layer and local position are saved in root, layer and oldpos.
			// The click handler uses them to put the object back exactly as it was.
			var oldpos			= obj.transform.localPosition;
			obj.transform.parent = uibase.transform;
			obj.transform.localPosition = pos;
			// Toggling the object off and on around the layer change makes its components run
			// their disable and enable steps again under the new parent and layer.
			obj.SetActive(false);
			Prirerex.Util.SetLayerRecursive( obj, uibase.gameObject.layer );
			obj.SetActive(true);

			TutorialTarget.TutorialTargetClick click = Prirerex.Util.AddComponentIfNotExist<TutorialTarget.TutorialTargetClick>( obj );
			click.onClick = delegate()
			{
				obj.transform.parent = root;
				Prirerex.Util.SetLayerRecursive( obj, layer );
				obj.transform.localPosition = oldpos;
				obj.SetActive(false);
				obj.SetActive(true);
				// Destroying the hook makes the handler fire only once. OnNextButton then runs
				// with typing already finished, so it takes the advance branch.
				Object.Destroy(click);
				if( this.target != null ) { this.target.gameObject.SetActive(false); }
				if( arrow != null ) { arrow.gameObject.SetActive(false); }
				OnNextButton();
			};
		}

		/// <summary>
		/// The arrow distance is the larger half-extent of the object's bounds times dist. For
		/// 120x40 bounds and dist 1.5 that is max(60, 20) × 1.5 = 90. The cross-layer position is
		/// mapped into the arrow's own local space rather than its parent's.
		/// </summary>
		public void SetArrow( string name, float dir = 0.0f, float dist = 1.0f )
		{
			arrow				= Prirerex.Util.FindAndAddComponentIfNotExist<TutorialArrow>(this.gameObject, "ArrowBase");

			var obj				= Prirerex.Util.FindActive( name );
			Bounds bounds		= NGUIMath.CalculateRelativeWidgetBounds(obj.transform, obj.transform);

			Transform root		= dialogParent.transform;
			Vector3 pos			= root.InverseTransformVector(obj.transform.position - root.position);

			float lx			= bounds.size.x / 2f;
			float ly			= bounds.size.y / 2f;
			float d				= Mathf.Max(lx, ly) * dist;

			if( obj.layer != arrow.gameObject.layer )
			{
				var beforecamera	= Prirerex.Util.FindNearestLayerCamera( null, obj );
				var cameracamera	= Prirerex.Util.FindNearestLayerCamera( null, arrow.gameObject );
				var beforePosition	= beforecamera.WorldToScreenPoint( obj.transform.position );
				var cameraPosition	= cameracamera.ScreenToWorldPoint( beforePosition );
				var localPosition	= arrow.transform.worldToLocalMatrix.MultiplyPoint3x4(cameraPosition);
				pos.x				= localPosition.x;
				pos.y				= localPosition.y;
			}
			
			arrow.SetTarget (pos, dir, d);
			Prirerex.FadeSetActive.Get( arrow.gameObject ).SetActive( true );
		}

		public void SetArrow( int x, int y, int dir, int dist )
		{
			arrow				= Prirerex.Util.FindAndAddComponentIfNotExist<TutorialArrow>(this.gameObject, "ArrowBase");

			arrow.SetTarget( new Vector3(x, y), dir, dist );
			Prirerex.FadeSetActive.Get( arrow.gameObject ).SetActive( true );
		}

		public void SetButtonEnable( string name, bool flag )
		{
			var obj				= Prirerex.Util.FindActive( name );
			var button			= Prirerex.Util.GetComponent<UIButton>( obj );
			button.isEnabled	= flag;
		}

		/// <summary>
		/// Gives the named object a one-shot click hook. func runs first, then the hook removes
		/// itself, so later clicks do nothing.
		/// </summary>
		public void SetWaitButton( string name, System.Action func )
		{
			var obj				= Prirerex.Util.FindActive( name );
			var click			= Prirerex.Util.AddComponentIfNotExist<TutorialTarget.TutorialTargetClick>( obj );
			click.onClick		= delegate()
			{
				if( func != null ) { func(); }
				Object.Destroy(click);
			};
		}

		public void HideAndDestroy()
		{
			dialog.HideAndDestroy();
		}

		// Instance prefab.
		public static TutorialMessageDialog create()
		{
			var prefab			= Prirerex.Util.ResourceInstantiate<GameObject>( "Tutorial/TutorialMessage" );
			var dialog			= Prirerex.Util.AddComponentIfNotExist<TutorialMessageDialog>( prefab );
			return dialog;
		}
	}

	/// <summary>
	/// Plays a skit built from the script, resolves IDs through the prayer master table, and calls
	/// end when the skit finishes.
	/// </summary>
	public class TutorialPyramidDialog
	{
		public void Show( Prirerex.DialogParent dialogparent, string script, System.Action end = null )
		{
			var skitdialog		= SkitDialog.MakeSkitDialogFromScript(script);
			skitdialog.Show( dialogparent, script,
			delegate( int id ) { return GeneDB.MasterPrayer.ByPrayerID(id); },
			delegate()
			{
				if( end != null )
				{
					end();
				}
			} );
		}
	}
}
