/*
 * Keeps the first instance alive across scene loads; each later duplicate is deactivated and
 * destroyed.
 */
using UnityEngine;

namespace Game
{
	public class BGCamera : MonoBehaviour
	{
		private static BGCamera firstBGCamera;
		void Awake()
		{
			if (firstBGCamera == null)
			{
				firstBGCamera = this;
				DontDestroyOnLoad(gameObject);
			}
			else
			{
				gameObject.SetActive(false);
				Destroy(gameObject);
			}
		}
	}
}
