/*
 * Writes its fog and ambient light fields into Unity's global RenderSettings on Awake and whenever
 * UpdateProperty is called; editing the fields alone does not apply them.
 */
namespace ValriNex {
using UnityEngine;

[ExecuteInEditMode]
public class RenderSettingsComponent : MonoBehaviour 
{
	// Fog.
	public bool  mFog;
	public float mFogStartDistance;
	public Color mFogColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);
	public float mFogDensity = 0.01f;
	public float mFogEndDistance = 300;

	// AmbientLight.
	public Color mAmbientLight;

	private void Awake()
	{
		UpdateProperty();
	}
	
	public void UpdateProperty()
	{
		RenderSettings.fog = mFog;
		RenderSettings.fogColor = mFogColor;
		RenderSettings.fogDensity = mFogDensity;
		RenderSettings.fogStartDistance = mFogStartDistance;
		RenderSettings.fogEndDistance = mFogEndDistance;

		RenderSettings.ambientLight = mAmbientLight;
	}
}
}
