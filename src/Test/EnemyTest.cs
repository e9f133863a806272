/*
 * Adds debug buttons that start and end movement on the EnemyFigure found under child Enemy.
 */
using UnityEngine;
using Prirerex;
using ValriNex;

namespace Test {
	public class EnemyTest : MonoBehaviour {
		private DebugGUI debugGUI;
		private EnemyFigure enemyController;
		
		void Awake() {
			debugGUI = gameObject.AddComponent<DebugGUI>();
			enemyController = Util.FindAndGetComponent<EnemyFigure>(gameObject, "Enemy");
			
			debugGUI.AddButton("Start", () => {
				enemyController.MoveStart();
			});
			
			debugGUI.AddButton("Clear", () => {
				enemyController.MoveEnd();
			});
			
			debugGUI.AddButton("Random", () => {
			});
		}
		
		/// <summary>
		/// Maps Random.value from 0..1 onto nmin..nmax; for nmin 2, nmax 6 and a value of 0.25 it
		/// returns 3.
		/// </summary>
		private float RandomRange(float nmin, float nmax) {
			return Random.value * (nmax - nmin) + nmin;
		}
	}
}
