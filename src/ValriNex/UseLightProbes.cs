/*
 * Copies useLightProbes onto the Renderer on Awake and whenever UpdateUseLightProbes is called.
 */
namespace ValriNex {
using UnityEngine;

[RequireComponent(typeof(Renderer))]
[ExecuteInEditMode]
public class UseLightProbes : MonoBehaviour 
{
	public bool useLightProbes;

	void Awake () 
	{
		UpdateUseLightProbes();
	}

	public void UpdateUseLightProbes() 
	{
		renderer.useLightProbes = useLightProbes;
	}
}
}
