/*
 * Targeting effect test. One debug button starts targeting on the ParticleTargetting component
 * found on the child named Particle.
 */
using UnityEngine;
using ValriNex;
using Prirerex;

namespace Test {

	/// <summary>
	/// ターゲッティングエフェクトテスト
	/// </summary>
	public class ParticleTest : MonoBehaviour 
	{
		private DebugGUI 					debugGUI;
		private ParticleTargetting 			targetting;

		/// <summary>
		/// アウェイク
		/// </summary>
		void Awake()
		{
			this.debugGUI  = this.gameObject.AddComponent<DebugGUI>();
			this.targetting = Util.FindAndGetComponent<ParticleTargetting>(gameObject, "Particle", true);
			
			this.debugGUI.AddButton("target", () => {
				this.targetting.StartTargetting();				
			});

			
		}
	
	}
}
