/*
 * Spins an eyeball transform to a random Z angle, keeping X and Y, and can return it to the angle
 * it had at Start.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
	public class PyramidEyeRandomRotation : MonoBehaviour
	{
		public Transform eyeballT;

		private Vector3 _baseRot;		// スタート時の回転値
		private Vector3 _nowRot;

		// Use this for initialization
		void Start () {
			// スタート時の回転値
			_baseRot = eyeballT.eulerAngles;
		}

		public void EyeballRandomRotation()
		{
			_nowRot.x = _baseRot.x;		//X回転は動かさない
			_nowRot.y = _baseRot.y;		//Y回転は動かさない
			_nowRot.z = UnityEngine.Random.Range(0f, 360f );	//Z回転をランダムに動かす

			eyeballT.eulerAngles = _nowRot;
		}

		public void EyeballRotationReset()
		{
			// Restores the rotation captured in Start, undoing any random spin.
			eyeballT.eulerAngles = _baseRot;
		}
	}
}
