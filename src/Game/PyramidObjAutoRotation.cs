/*
 * Turns its object steadily every frame and shifts any Euler angle that leaves 0 to 360 back by
 * one full turn.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
	public class PyramidObjAutoRotation : MonoBehaviour
	{
		/// <summary>
		/// Degrees per second on each axis; the default turns half a degree per second about Z.
		/// </summary>
		public Vector3 rotateToSecond = new Vector3(0f,0f,0.5f);	//	自動回転 x:X y:Y z:Z
		private Transform myT;

		private bool adjust = false;
		private Vector3 adjustAngle = new Vector3(0f,0f,0f);

		// Use this for initialization
		void Awake () {
			myT = this.transform;
		}

		// Update is called once per frame
		void Update () {

			// Scaling by deltaTime keeps the speed independent of frame rate; Rotate works in
			// local space here.
			myT.Rotate( rotateToSecond * Time.deltaTime );

			adjust = false;
			adjustAngle = Vector3.zero;

			if( myT.eulerAngles.x > 360 )
			{
				adjustAngle.x = -360;
				if(!adjust){ adjust = true; }
			}
			else if( myT.eulerAngles.x < 0 )
			{
				adjustAngle.x = 360;
				if(!adjust){ adjust = true; }
			}

			if( myT.eulerAngles.y > 360 )
			{
				adjustAngle.y = -360;
				if(!adjust){ adjust = true; }
			}
			else if( myT.eulerAngles.y < 0 )
			{
				adjustAngle.y = 360;
				if(!adjust){ adjust = true; }
			}

			if( myT.eulerAngles.z > 360 )
			{
				adjustAngle.z = -360;
				if(!adjust){ adjust = true; }
			}
			else if( myT.eulerAngles.z < 0 )
			{
				adjustAngle.z = 360;
				if(!adjust){ adjust = true; }
			}

			// eulerAngles is written back only when some axis was out of range, e.g. 361 on Z
			// becomes 1.
			if( adjust )
			{
				myT.eulerAngles += adjustAngle;
			}
		}
	}

}
