/*
 * Steers a particle system's live particles toward a target on each physics step, changing each
 * particle's velocity by at most maxAcceleration per step. The component stays disabled, so
 * FixedUpdate does not run, until StartTargetting's delay elapses on a WaitTimerSecond;
 * StopTargetting cancels that timer and disables the component again.
 */
using UnityEngine;

namespace Prirerex
{
	[AddComponentMenu("Talvevio/ParticleTargetting")]
	[RequireComponent(typeof(ParticleSystem))]
	public class ParticleTargetting : MonoBehaviour
	{
		public GameObject target;
		public int maxParticleCount = 200;
		public float velocityFactor = 1f;
		public float maxAcceleration = 1.0f;
		public float delay = 0f;
		
		private bool isInitialize = false;
		private ParticleSystem.Particle[] emitParticles;
		private WaitTimerSecond waitTimer;
		
		private void Awake()
		{
			Initialize();
		}

		/// <summary>
		/// Runs only once, from Awake or from whichever public call comes first, so
		/// Start/StopTargetting also work before Awake.
		/// </summary>
		private void Initialize()
		{
			if (isInitialize) return;
			isInitialize = true;
			enabled = false;

			waitTimer = new WaitTimerSecond();
			
			Log.Assert(maxParticleCount >= 1, "{0}の\nmaxParticleCountが異常です。maxParticleCount:{1}", Util.GetHierarchyPath(gameObject), maxParticleCount);
			
			//1回の操作にて、エミッタから出力されたパーティクル情報を取得するためのバッファ。
			emitParticles = new ParticleSystem.Particle[maxParticleCount];
		}
		
		public void StartTargetting()
		{
			Initialize();
			
			// Cancels any delay still pending, so repeated starts do not leave several timers that
			// each re-enable the component.
			StopTargetting();
			
			waitTimer.Start(delay, n => {
				enabled = true;
			});
		}

		public void StopTargetting()
		{
			Initialize();

			waitTimer.Clear();

			enabled = false;
		}

		private void FixedUpdate()
		{
			if (target == null) return;
			
			//エミッタから出力されたパーティクル情報を取得する
			int getNum = particleSystem.GetParticles(emitParticles);
			
			for(int i = 0; i < getNum; ++i){
				
				//速度を上げて移動方向へパーティクルを向ける。
				Vector3 to = target.transform.position - emitParticles[i].position;
				// normalized times magnitude is the offset itself, so the wanted velocity is the
				// offset scaled by velocityFactor. Example: target 4 units away on x, factor 1,
				// particle at rest and maxAcceleration 1 give a change of (4,0,0), clamped to
				// (1,0,0).
				Vector3 dst = to.normalized * to.magnitude * velocityFactor;
				
				Vector3 subAccel = dst - emitParticles[i].velocity;
				if (subAccel.sqrMagnitude >= maxAcceleration * maxAcceleration) {
					subAccel = subAccel.normalized * maxAcceleration;
				}
				
				emitParticles[i].velocity += subAccel;
			}
			
			particleSystem.SetParticles(emitParticles, getNum);
		}
	}
}
