/*
 * Spins the object at a constant rate in degrees per second: either turnSpeed, or a random value
 * per axis picked once in Start. Changes to turnSpeed made after Start are not picked up.
 */
using UnityEngine;

namespace ValriNex
{
	public class AutoObjectTurn : MonoBehaviour
	{
		public Vector3 turnSpeed;
		public bool randomize;
		public Vector3 rndMin;
		public Vector3 rndMax;

		Transform myT;
		Vector3 nowTurnSpeed;

		void Start()
		{
			myT = transform;

			if(randomize)
			{
				nowTurnSpeed .x = Random .Range(rndMin .x, rndMax .x);
				nowTurnSpeed .y = Random .Range(rndMin .y, rndMax .y);
				nowTurnSpeed .z = Random .Range(rndMin .z, rndMax .z);
			}
			else
			{
				nowTurnSpeed = turnSpeed;
			}
		}

		void Update()
		{
			// Rotate uses the object's local axes by default.
			myT .Rotate(nowTurnSpeed * Time .deltaTime);
		}
	}
}
