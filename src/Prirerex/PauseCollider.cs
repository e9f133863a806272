/*
 * Disables a set of Colliders on one GameObject or across its hierarchy, and restores each one's
 * previous enabled flag once every Pause has been matched by a Resume.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * @brief 指定したColliderを停止させる
 * 
 * Pauseを呼び出した後にGameObjectにアタッチされたCollider.enabledが変更されたとしても
 * Resumeをすぐに呼び出した場合でのみ、Pause前の状態に戻ります。
 * 複数回Pauseが呼ばれた場合は、一番最後のResume以外は無視されます。Pauseと同回数のResumeを
 * 呼び出して初めて元に戻ります。
 */

namespace Prirerex
{
	public class PauseCollider<T> where T : Collider
	{
		private class SaveParam
		{
			public bool saveEnabled;
			public T behaviour;
		}
		
		private List<SaveParam> saveList;
		private int pauseCounter;
		
		/// <summary>
		/// With children false, go itself must carry a T; otherwise every T in the hierarchy is
		/// collected, inactive objects included.
		/// </summary>
		public PauseCollider(GameObject go, bool children)
		{
			saveList = new List<SaveParam>();
			
			if (children == false) {
				Log.Assert(go.GetComponent<T>() != null);
				
				saveList.Add(new SaveParam{
					behaviour = go.GetComponent<T>()
				});
			}
			else {
				T[] behaviours = go.GetComponentsInChildren<T>(true);
				foreach (var behaviour in behaviours) {
					saveList.Add(new SaveParam{
						behaviour = behaviour
					});
				}
			}
			
			pauseCounter = 0;
		}
		
		public void Pause()
		{
			// Nested calls only count; the flags saved by the first Pause are the ones restored at
			// the end.
			if (pauseCounter > 0) {
				++pauseCounter;
				return;
			}
			
			foreach (var saveItem in saveList) {
				if (saveItem.behaviour == null) continue;
				
				saveItem.saveEnabled = saveItem.behaviour.enabled;
				saveItem.behaviour.enabled = false;
			}
			
			++pauseCounter;
		}
		
		public void Resume()
		{
			// Surplus Resume calls are ignored, and restoring happens only when the count returns
			// to zero.
			if (pauseCounter <= 0) return;
			
			--pauseCounter;
			if (pauseCounter > 0) return;
			
			foreach (var saveItem in saveList) {
				if (saveItem.behaviour == null) continue;
				
				saveItem.behaviour.enabled = saveItem.saveEnabled;
			}
		}
	}
}
