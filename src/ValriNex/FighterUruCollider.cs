/*
 * During Awake, turns the required circle collider into a trigger on the action layer and finds
 * the owning FighterFigure among the parents. colliderRadius reads and writes that circle, so it
 * works only after Awake has run.
 */
using UnityEngine;

namespace ValriNex
{
	[RequireComponent(typeof(CircleCollider2D))]
	public class FighterUruCollider : MonoBehaviour
	{
		CircleCollider2D circleCollider;

		public FighterUruCollider ()
		{
			
		}

		void Awake ()
		{
			circleCollider = Prirerex.Util.GetComponent<CircleCollider2D> (gameObject, true);
			circleCollider.isTrigger = true;
			gameObject.layer = ActionLayer.actionLayer;
			this.figure = Prirerex.Util.GetComponentInParent<FighterFigure> (gameObject, true);
		}

		public FighterFigure figure {
			get;
			private set;
		}

		public float colliderRadius {
			get {
				return circleCollider.radius;
			}

			set {
				circleCollider.radius = value;
			}
		}
	}
}
