/*
 * Switches off a set of Behaviours on one GameObject or across its hierarchy, and later restores
 * each one's own enabled flag, counting nested Pause and Resume calls.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * @brief 指定したBehaviourを停止させる
 * 
 * Pauseを呼び出した後にGameObjectにアタッチされたBehaviour.enabledが変更されたとしても
 * Resumeをすぐに呼び出した場合でのみ、Pause前の状態に戻ります。
 * 複数回Pauseが呼ばれた場合は、一番最後のResume以外は無視されます。Pauseと同回数のResumeを
 * 呼び出して初めて元に戻ります。
 */

namespace Prirerex
{
	public class PauseBehaviour<T> where T : Behaviour
	{
		 private class SaveParam
		 {
			public bool saveEnabled;
			public T behaviour;
		}
		
		private List<SaveParam> saveList;
		private int pauseCounter;
		
		/// <summary>
		/// With children false the component must sit on go itself; with true every T in the
		/// hierarchy is taken, inactive objects included, and an empty list is allowed.
		/// </summary>
		public PauseBehaviour(GameObject go, bool children)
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
			// Only the outermost Pause records and disables; inner calls only raise the count, so
			// the saved flags hold the state from before the first Pause.
			if (pauseCounter > 0) {
				++pauseCounter;
				return;
			}
			
			foreach (var saveItem in saveList) {
				// A component destroyed since construction compares equal to null in Unity and is
				// skipped here.
				if (saveItem.behaviour == null) continue;
				
				saveItem.saveEnabled = saveItem.behaviour.enabled;
				saveItem.behaviour.enabled = false;
			}
			
			++pauseCounter;
		}
		
		public void Resume()
		{
			// A Resume while not paused is ignored, so the counter never goes negative.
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
