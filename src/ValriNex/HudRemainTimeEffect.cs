/*
 * Plays a particle effect on demand: the object hides itself at startup, StartAnimation shows it
 * and runs the particle job, and the job's end callback hides it again.
 */
using Prirerex;
using UnityEngine;

namespace ValriNex
{
	public class HudRemainTimeEffect : MonoBehaviour
	{
		private JobParticle jobParticle;
		private ParticlePlayer particlePlayer;

		private void Awake()
		{
			this.jobParticle = new JobParticle();
			this.particlePlayer = Util.FindAndAddComponentIfNotExist<ParticlePlayer>(base.gameObject,"effect");
		}

		// Use this for initialization
		private void Start()
		{
			// Hidden until StartAnimation makes it visible.
			base.gameObject.SetActive(false);
		}

		public void StartAnimation()
		{
			base.gameObject.SetActive(true);
			this.jobParticle.Skip();
			this.jobParticle.particlePlayer = this.particlePlayer;
			this.jobParticle.endCallback = ()=>
			{
				base.gameObject.SetActive(false);
			};
			this.jobParticle.Start();
		}
    }
}
