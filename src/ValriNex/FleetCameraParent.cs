/*
 * Finds the FleetCamera on the child named "Camera" in Awake and exposes it read-only, so
 * fleetCamera is only set once Awake has run.
 */
namespace ValriNex
{
	using UnityEngine;
	using Prirerex;

	public class FleetCameraParent : MonoBehaviour 
	{
		void Awake()
		{
			fleetCamera				= Util.FindAndGetComponent<FleetCamera>(gameObject, "Camera");
		}

		public void Clear()
		{

		}
		//==================================================
		//public
		//==================================================

		public FleetCamera	fleetCamera { get; private set; }
	}
}
