using UnityEngine;

namespace ValriNex{
	/// <summary>
	/// A point where an uru is born when an enemy touches it. It counts the urus it has given.
	/// </summary>
	[RequireComponent(typeof(BoxCollider2D))]
	public class EnemyUruSpawnPoint : MonoBehaviour {

		void Awake(){
			Prirerex.Util.AddComponentIfNotExist<BoxCollider2D>(gameObject).isTrigger = true;
			uruSpawnCount = 0;
		}

		/// <summary>
		/// Number of urus born here
		/// </summary>
		public int uruSpawnCount { get; private set; }

		public void AddUruSpawnCount(){
			uruSpawnCount++;
		}
	}
}
