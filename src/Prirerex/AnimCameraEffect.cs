/*
 * Holds a list of camera effects and passes one animation name to each of them, in the order they
 * were added, when PlayCameraEffect is called.
 */
using System;
using System.Collections.Generic;

namespace Prirerex
{	
	public class AnimCameraEffect
	{
		private List<ICameraEffect> cameraEffect = null;
		
		public AnimCameraEffect ()
		{
			cameraEffect = new List<ICameraEffect>();
		}
		
		public void Clear()
		{
			cameraEffect.Clear();
		}
		
		public void AddCameraEffect(ICameraEffect eff)
		{
			cameraEffect.Add(eff);
		}
		
		public void PlayCameraEffect(string animname)
		{
			// With no effects registered, only a warning with the animation name is logged and
			// nothing plays.
			if(cameraEffect.Count <= 0)
			{
				Log.Warning("カメラエフェクトコンポーネントが指定されてない {0}", animname);
				return;
			}

			if (cameraEffect != null)
			{
				cameraEffect.ForEach( p => 
				                     {
					p.PlayCameraEffect(animname);
				}
				                    );
			}
		}
	}
}
