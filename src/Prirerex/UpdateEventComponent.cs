using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Calls the registered actions in every frame's Update and FixedUpdate.
	/// When none exists at registration, one is added to a new object kept across scene loads.
	/// </summary>
	public class UpdateEventComponent : MonoBehaviour
	{
		static UpdateEventComponent instance;
		static List<Action> updateList = new List<Action>();
		static List<Action> fixedUpdateList = new List<Action>();

		public static void AddUpdate(Action action)
		{
			CreateInstance();
			updateList.Add(action);
		}

		public static void RemoveUpdate(Action action)
		{
			updateList.Remove(action);
		}

		public static void AddFixedUpdate(Action action)
		{
			CreateInstance();
			fixedUpdateList.Add(action);
		}

		public static void RemoveFixedUpdate(Action action)
		{
			fixedUpdateList.Remove(action);
		}

		/// <summary>
		/// Makes sure the component exists, e.g. after every object was destroyed while actions
		/// stayed registered.
		/// </summary>
		public static void Ensure()
		{
			if(updateList.Count > 0 || fixedUpdateList.Count > 0){
				CreateInstance();
			}
		}

		//////////////////////////////////////////////////////////////////

		static void CreateInstance()
		{
			if(instance != null)
				return;

			GameObject go = new GameObject(typeof(UpdateEventComponent).Name);
			UnityEngine.Object.DontDestroyOnLoad(go);
			go.AddComponent<UpdateEventComponent>();
		}

		/// <summary>
		/// Calls in order of registration; actions removed meanwhile are skipped.
		/// </summary>
		static void Invoke(List<Action> list)
		{
			Action[] actions = list.ToArray();

			foreach(Action action in actions)
			{
				if(list.Contains(action)){
					action();
				}
			}
		}

		void Awake()
		{
			// Only the first component calls the events, so a second one does not run them twice.
			if(instance == null){
				instance = this;
			}
		}

		void OnDestroy()
		{
			if(instance == this){
				instance = null;
			}
		}

		void Update()
		{
			if(instance == this){
				Invoke(updateList);
			}
		}

		void FixedUpdate()
		{
			if(instance == this){
				Invoke(fixedUpdateList);
			}
		}
	}
}
