namespace Prirerex
{
	/// <summary>
	/// Where assets are loaded from.
	/// </summary>
	public enum MappingType
	{
		AssetBundle,
		Resources,
		UnityFile,
		Simulation,
	}
}
