/*
 * Moves the object at a constant world-space velocity in units per second, optionally randomized
 * once in Start.
 */
using UnityEngine;

namespace ValriNex
{
	public class AutoObjectMove : MonoBehaviour
	{
		public Vector3 moveSpeed;
		public Vector3 randomRange;

		Vector3 nowPos;

		void Start()
		{
			if(randomRange .x != 0)
			{
				float delta = randomRange .x / 2.0f;

				// Adds a uniform offset within plus or minus half the range; for example,
				// randomRange.x 4 gives up to 2 either way. This overwrites the public moveSpeed
				// field itself.
				moveSpeed .x += Random.Range(-delta, delta);
			}

			if(randomRange .y != 0)
			{
				float delta = randomRange .y / 2.0f;
				
				moveSpeed .y += Random.Range(-delta, delta);
			}

			if(randomRange .z != 0)
			{
				float delta = randomRange .z / 2.0f;
				
				moveSpeed .z += Random.Range(-delta, delta);
			}
		}

		void Update()
		{
			nowPos = transform .position;
			nowPos += moveSpeed * Time .deltaTime;
			transform .position = nowPos;
		}
	}
}
