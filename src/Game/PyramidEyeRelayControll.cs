/*
 * Forwards show and hide calls to a PyramidEyeAnimController, but only while pyramidEye exists and
 * is active itself; activeSelf does not consider whether its parents are active.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
	public class PyramidEyeRelayControll : MonoBehaviour
	{
		public GameObject pyramidEye;
		public PyramidEyeAnimController pyEyeAnimController;

		public void RelayShowEye()
		{
			// activeの時だけ処理
			if(pyramidEye != null)
			{
				if( pyramidEye.activeSelf )
				{
					pyEyeAnimController.ShowEye();
				}
			}
		}

		public void RelayHideEye()
		{
			// activeの時だけ処理
			if(pyramidEye != null)
			{
				if( pyramidEye.activeSelf )
				{
					pyEyeAnimController.HideEye();
				}
			}
		}
	}
}
