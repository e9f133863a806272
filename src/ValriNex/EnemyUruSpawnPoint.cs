using UnityEngine;

namespace ValriNex{
	/// <summary>
	/// 敵が触れるとうるが生まれる点. It counts the urus it has given.
	/// </summary>
	[RequireComponent(typeof(BoxCollider2D))]
	public class EnemyUruSpawnPoint : MonoBehaviour {

		void Awake(){
			Prirerex.Util.AddComponentIfNotExist<BoxCollider2D>(gameObject).isTrigger = true;
			uruSpawnCount = 0;
		}

		/// <summary>
		/// ここで生まれたうるの数
		/// </summary>
		public int uruSpawnCount { get; private set; }

		public void AddUruSpawnCount(){
			uruSpawnCount++;
		}
	}
}
