// Stand-in for the Unity engine (UnityEngine.LayerMask): a plain layer bit mask with a layer-name table so the game's scripts run outside Unity.

namespace UnityEngine
{
	public struct LayerMask
	{
		/// <summary>
		/// The layer names: the engine's built-in ones (0-5) and the project's own (8 on), as the scripts name them.
		/// </summary>
		static readonly string[] sLayerNames = BuildNames();

		static string[] BuildNames()
		{
			string[] names = new string[32];
			names[0] = "Default";
			names[1] = "TransparentFX";
			names[2] = "Ignore Raycast";
			names[4] = "Water";
			names[5] = "UI";
			string[] project = { "Action", "Action Ground", "Action Ground Hit", "Action 2D", "Action All Hit", "UI Effect" };
			for (int i = 0; i < project.Length; i++) names[8 + i] = project[i];
			return names;
		}

		int mMask;

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask m;
			m.mMask = intVal;
			return m;
		}

		/// <summary>The layer of that name, or -1.</summary>
		public static int NameToLayer(string layerName)
		{
			for (int i = 0; i < sLayerNames.Length; i++)
				if (sLayerNames[i] != null && sLayerNames[i] == layerName) return i;
			return -1;
		}
	}
}
