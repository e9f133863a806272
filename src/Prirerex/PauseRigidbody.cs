/*
 * Freezes Rigidbodies by making them kinematic, then restores their kinematic flag, velocity and
 * angular velocity once every Pause has been matched by a Resume.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * @brief 指定したRigidbodyを停止させる
 * 
 * Pause中はRigidbodyをisKinematicにし、Resumeで速度、角速度、isKinematicを
 * Pause前の状態に戻します。
 * 複数回Pauseが呼ばれた場合は、一番最後のResume以外は無視されます。Pauseと同回数のResumeを
 * 呼び出して初めて元に戻ります。
 */

namespace Prirerex
{
	public class PauseRigidbody
	{
		private class SaveParam
		{
			public Vector3 saveVelocity;
			public Vector3 saveAngularVelocity;
			public bool saveIsKinematic;
			public Rigidbody rigidbody;
		}
		
		private List<SaveParam> saveList;
		private int pauseCounter;
		
		public PauseRigidbody(GameObject go, bool children)
		{
			saveList = new List<SaveParam>();
			
			if (children == false) {
				Log.Assert(go.rigidbody != null);
				
				saveList.Add(new SaveParam{
					rigidbody = go.rigidbody
				});
			}
			else {
				// Uses the overload without includeInactive, so unlike the Behaviour and Collider
				// versions only rigidbodies on active objects are collected.
				Rigidbody[] behaviours = go.GetComponentsInChildren<Rigidbody>();
				foreach (var behaviour in behaviours) {
					saveList.Add(new SaveParam{
						rigidbody = behaviour
					});
				}
			}
			
			pauseCounter = 0;
		}
		
		/// <summary>
		/// Ends the pause however deep the nesting is, by dropping the count to one and running the
		/// final Resume; does nothing when not paused.
		/// </summary>
		public void Reset()
		{
			if (pauseCounter == 0) return;
			pauseCounter = 1;
			Resume();
		}
		
		public void Pause()
		{
			if (pauseCounter > 0) {
				++pauseCounter;
				return;
			}
			
			foreach (var saveItem in saveList) {
				if (saveItem.rigidbody == null) continue;
				
				// Both velocities are captured before the body is made kinematic.
				saveItem.saveVelocity = saveItem.rigidbody.velocity;
				saveItem.saveAngularVelocity = saveItem.rigidbody.angularVelocity;
				saveItem.saveIsKinematic = saveItem.rigidbody.isKinematic;
				
				saveItem.rigidbody.isKinematic = true;
			}
			
			++pauseCounter;
		}
		
		public void Resume()
		{
			if (pauseCounter <= 0) return;
			
			--pauseCounter;
			if (pauseCounter > 0) return;
			
			foreach (var saveItem in saveList) {
				if (saveItem.rigidbody == null) continue;
				
				saveItem.rigidbody.isKinematic = saveItem.saveIsKinematic;
				
				// Saved velocities are put back only on bodies that are non-kinematic after the
				// restore; a body that was already kinematic before the pause keeps its current
				// state.
				if (saveItem.rigidbody.isKinematic == false) {
					saveItem.rigidbody.velocity = saveItem.saveVelocity;
					saveItem.rigidbody.angularVelocity = saveItem.saveAngularVelocity;
				}
			}
		}
	}
}
