/*
 * Draws the tutorial spotlight, a main rectangle framed by four anchored widgets with colliders,
 * around a target position. It zooms and fades it in and reports when the zoom ends. Init must run
 * before SetTarget because it fetches the widgets and adds the colliders that SetTarget resizes.
 * The nested click component lets other code hook the tap on a specific object.
 */
using UnityEngine;

namespace Game
{
	public class TutorialTarget : MonoBehaviour
	{
		public GameObject			target;
		private UIWidget			mainTarget;
		private UIWidget			top;
		private UIWidget			bottom;
		private UIWidget			left;
		private UIWidget			right;
		private BoxCollider			collider_t;
		private BoxCollider			collider_b;
		private BoxCollider			collider_l;
		private BoxCollider			collider_r;

		public void Init()
		{
			mainTarget				= Prirerex.Util.FindAndGetComponent<UIWidget>( this.gameObject, "mainTarget" );
			top						= Prirerex.Util.FindAndGetComponent<UIWidget>( this.gameObject, "top" );
			bottom					= Prirerex.Util.FindAndGetComponent<UIWidget>( this.gameObject, "bottom" );
			left					= Prirerex.Util.FindAndGetComponent<UIWidget>( this.gameObject, "left" );
			right					= Prirerex.Util.FindAndGetComponent<UIWidget>( this.gameObject, "right" );

			collider_t				= GeneUtil.AddCollider(top.gameObject);
			collider_b				= GeneUtil.AddCollider(bottom.gameObject);
			collider_l				= GeneUtil.AddCollider(left.gameObject);
			collider_r				= GeneUtil.AddCollider(right.gameObject);
		}

		public void SetTarget( GameObject obj, Vector3 pos, Vector3 size, System.Action end )
		{
			target				= obj;
			gameObject.transform.localPosition	= pos;

			// Adding the low bit rounds odd sizes up to the next even number, so 101 becomes 102
			// and 100 stays 100.
			mainTarget.width		= (int)size.x + (((int)size.x) & 0x0001);
			mainTarget.height		= (int)size.y + (((int)size.y) & 0x0001);
			// The four frame widgets are anchored to mainTarget, so they are refreshed after its
			// size changes.
			top.UpdateAnchors();
			bottom.UpdateAnchors();
			left.UpdateAnchors();
			right.UpdateAnchors();

			// The inset is one eighth of the target size, evaluated as (32 × size) / 256 in
			// integer math. A width of 200 gives 6400 / 256 = 25. Each collider is shifted toward
			// the hole by this much, and the side colliders are given the target's height.
			int plusw				= 32 * (int)size.x / 256;
			int plush				= 32 * (int)size.y / 256;
			collider_t.center		= new Vector3( 0, (collider_t.size.y / 2) - plush );
			collider_b.center		= new Vector3( 0, -(collider_b.size.y / 2) + plush );
			collider_l.size			= new Vector3( collider_l.size.x, size.y );
			collider_r.size			= new Vector3( collider_r.size.x, size.y );
			collider_l.center		= new Vector3( -(collider_l.size.x / 2) + plusw, 0 );
			collider_r.center		= new Vector3( (collider_r.size.x / 2) - plusw, 0 );

			gameObject.SetActive(true);
			var zoom				= Prirerex.Util.AddComponentIfNotExist<TweenScale>( gameObject );
			var alpha				= Prirerex.Util.AddComponentIfNotExist<TweenAlpha>( gameObject );

			// The tween shrinks the frame from five times its size to normal and fades it from 0
			// to 0.6 alpha, both over 0.3 seconds. ResetToBeginning lets a reused tween replay
			// from the start.
			zoom.from				= Vector3.one * 5;
			zoom.to					= Vector3.one;
			zoom.duration			= 0.3f;
			zoom.ResetToBeginning();
			zoom.enabled			= true;

			alpha.from				= 0.0f;
			alpha.to				= 0.6f;
			alpha.duration			= 0.3f;
			alpha.ResetToBeginning();
			alpha.enabled			= true;

			// end fires when the zoom finishes, not when the fade does.
			GeneUtil._EventDelegate.Set(zoom.onFinished, delegate() 
            {
				if( end != null )
				{
					end();
				}
			});
		}

		public class TutorialTargetClick : MonoBehaviour
		{
			public System.Action onClick;

			/// <summary>
			/// NGUI sends OnClick to an object with a collider when it is tapped. That tap is
			/// passed on to whatever handler was assigned.
			/// </summary>
			void OnClick()
			{
				if( onClick != null )
				{
					onClick();
				}
			}
		}
	}
}
