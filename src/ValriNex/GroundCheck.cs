using System.Collections.Generic;
using UnityEngine;
using Prirerex;

namespace ValriNex{
	/// <summary>
	/// The trigger under a figure's feet that tells whether it stands on ground (a collider of the
	/// ground layer). Jumping states can force it off the ground, lock its update while rising and
	/// block it for a short time, so the ground just left does not count again at once.
	/// </summary>
	public class GroundCheck : MonoBehaviour {

		//Handler called when the grounded state changes
		public event System.Action<bool> onGrounded;

		//Grounds being touched
		private List<Collider2D> contacts = new List<Collider2D>();

		private int lockCount;
		private bool blocked;
		private LogicWaitTimer blockTimer;

		private void Awake(){
			blockTimer = new LogicWaitTimer();
		}

		private void OnDestroy(){
			if(blockTimer != null){
				blockTimer.Clear();
			}
		}

		public bool grounded{
			get; private set;
		}

		/// <summary>
		/// The ground effect category (stone, grass, ...) of the ground last stood on.
		/// </summary>
		public string groundedEffectCategory{
			get; private set;
		}

		/// <summary>
		/// Leaves the ground now, whatever is touched.
		/// </summary>
		public void SetNoGrounded(){
			SetGrounded(false);
		}

		/// <summary>
		/// For the given seconds touches do not change grounded; then it follows the touches again.
		/// </summary>
		public void SetUpdateBlockTimer(float second){
			blocked = true;
			blockTimer.Clear();
			blockTimer.Start(second, (_n)=>{
				blocked = false;
				UpdateGrounded();
			});
		}

		/// <summary>
		/// Until the matching UnLockUpdateCount, touches do not change grounded.
		/// </summary>
		public void LockUpdateCount(){
			lockCount++;
		}

		public void UnLockUpdateCount(){
			Log.Assert(lockCount > 0, "ロックされていない");
			lockCount--;
			UpdateGrounded();
		}

		void OnTriggerEnter2D(Collider2D c){
			if(!IsGround(c) || contacts.Contains(c)){
				return;
			}
			contacts.Add(c);
			UpdateGrounded();
		}

		void OnTriggerExit2D(Collider2D c){
			if(!contacts.Remove(c)){
				return;
			}
			UpdateGrounded();
		}

		private bool IsGround(Collider2D c){
			return c.gameObject.layer == ActionLayer.actionGroundLayer;
		}

		private void UpdateGrounded(){
			if(lockCount > 0 || blocked){
				return;
			}
			// Colliders destroyed or switched off while touched no longer count.
			contacts.RemoveAll((_c)=>{ return _c == null || !_c.enabled || !_c.gameObject.activeInHierarchy; });

			if(contacts.Count > 0){
				GroundProperty property = contacts[contacts.Count - 1].GetComponent<GroundProperty>();
				groundedEffectCategory = property != null ? property.groundEffectCategory : null;
			}
			SetGrounded(contacts.Count > 0);
		}

		private void SetGrounded(bool flg){
			if(grounded == flg){
				return;
			}
			grounded = flg;
			if(onGrounded != null){
				onGrounded(flg);
			}
		}
	}
}
