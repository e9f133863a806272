/*
 * Connects one BoxCollider to a shared PrayerColliderGroupTouch. Drag-over, drag-out and press
 * notifications on this object are passed to the group along with this collider. The group's
 * events, which cover every collider in the group, are filtered back down, so onClick and
 * onLongTouch(true or false) fire only when the event concerns this collider.
 */
using UnityEngine;
using System;
using Prirerex;

namespace ValriNex.Hud
{
	public class PrayerCollider : MonoBehaviour {
		private	PrayerColliderGroupTouch mColliderGroup = null;
		private BoxCollider mCollider;
		/// <summary>
		/// Records whether this collider received a long touch, so onLongTouch(false) is raised
		/// only after a matching onLongTouch(true).
		/// </summary>
		private bool isLongTouch;

		public event Action onClick;
		public event Action<bool> onLongTouch;
		
		void Awake () {
			mCollider = Util.GetComponent<BoxCollider>(gameObject);
			isLongTouch = false;
		}

		void OnDestroy () {
			// Assigning null through the property unsubscribes from the group, so the group stops
			// holding delegates to this destroyed object.
			if(colliderGroup != null){
				colliderGroup = null;
			}
		}

		public bool isTouch{ get; private set;}
		
		void OnDragOver() {
			if(colliderGroup != null){
				colliderGroup.OnDragOver(mCollider);
			}
		}
		
		void OnDragOut() {
			if(colliderGroup != null){
				colliderGroup.OnDragOut(mCollider);
			}
		}
		
		void OnPress(bool flg) {
			if(colliderGroup != null){
				colliderGroup.OnPress(mCollider, flg);
			}
		}

		public PrayerColliderGroupTouch colliderGroup{
			get{ return mColliderGroup;}
			set{
				// The previous group is unsubscribed before the new one is subscribed, so
				// reassigning, even to the same group, leaves exactly one subscription.
				if(mColliderGroup != null){
					mColliderGroup.onTouch -= OnGroupTouch;
					mColliderGroup.onClick -= OnGroupClick;
					mColliderGroup.onLongTouch -= OnGroupLongTouch;
					mColliderGroup = null;
				}
				mColliderGroup = value;
				if(mColliderGroup != null){
					mColliderGroup.onTouch += OnGroupTouch;
					mColliderGroup.onClick += OnGroupClick;
					mColliderGroup.onLongTouch += OnGroupLongTouch;
				}
			}
		}

		void OnGroupTouch(Collider old, Collider current){
			// A long touch ends when the touch leaves this collider, that is, when this collider
			// is the old one in a transition.
			if(mCollider == old && isLongTouch){
				isLongTouch = false;
				if(onLongTouch != null){
					onLongTouch(false);
				}				
			}
		}

		void OnGroupClick(Collider current){
			if(mCollider == current && onClick != null){
				onClick();
			}			
		}

		void OnGroupLongTouch(Collider current){
			if(mCollider == current ){
				isLongTouch = true;
				if(onLongTouch != null){
					onLongTouch(true);
				}
			}
		}
	}
}
