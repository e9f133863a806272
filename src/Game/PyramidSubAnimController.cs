/*
 * Event hooks for the pyramid scene's Animators: an earthquake flag on a set of animators, a
 * sacrifice trigger, an "eat" flag on the eye, and relays to the eye's restless-expression
 * controller. Apart from the earthquake, each hook does nothing unless its target is non-null and
 * both active and enabled.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
	public class PyramidSubAnimController : MonoBehaviour
	{
		public Animator[]	AnimEarthquake;
		public Animator		AnimSacrifice;
		public Animator		AnimEye;

		public PyramidEyeAnimController pyEyeAnimController;

		public void SetEarthquake( int val = -1 )
		{
			// Only 1 turns the earthquake on; any other value, including the default -1, turns it
			// off on every animator.
			if( val == 1 )
			{
				for(int i=0; i < AnimEarthquake.Length; i++)
				{
					AnimEarthquake[i].SetBool( "Earthquake", true );
				}
			}
			else
			{
				for(int i=0; i < AnimEarthquake.Length; i++)
				{
					AnimEarthquake[i].SetBool( "Earthquake", false );
				}
			}
		}

		public void SetSacrifice()
		{
			if(AnimSacrifice != null && AnimSacrifice.isActiveAndEnabled)
			{
				AnimSacrifice.SetTrigger( "SoulBlast" );
			}
		}

		public void SetEatEye( int val = -1 )
		{
			if(AnimEye != null && AnimEye.isActiveAndEnabled)
			{
				// Any positive value sets "eat"; zero, negatives and the default -1 clear it.
				if( val > 0 )
				{
					AnimEye.SetBool( "eat", true );
				}
				else
				{
					AnimEye.SetBool( "eat", false );
				}
			}
		}

		public void RelayStartRestlessEye()
		{
			if( pyEyeAnimController != null && pyEyeAnimController.isActiveAndEnabled )
			{
				pyEyeAnimController.StartRestlessEye();
			}
		}
		public void RelayStopRestlessEye()
		{
			if( pyEyeAnimController != null && pyEyeAnimController.isActiveAndEnabled )
			{
				pyEyeAnimController.StopRestlessEye();
			}
		}
		public void RelayShowEye()
		{
			if( pyEyeAnimController != null && pyEyeAnimController.isActiveAndEnabled )
			{
				pyEyeAnimController.ShowEye();
			}
		}
		public void RelayHideEye()
		{
			if( pyEyeAnimController != null && pyEyeAnimController.isActiveAndEnabled )
			{
				pyEyeAnimController.HideEye();
			}
		}
	}
}
