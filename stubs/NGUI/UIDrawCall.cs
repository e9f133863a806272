// Stand-in for NGUI (UIDrawCall): a plain replacement so the game's scripts run outside Unity.
using UnityEngine;

/// <summary>A batch of widgets drawn together. Nothing is drawn here, so no widget is ever given one.</summary>
public class UIDrawCall : MonoBehaviour
{
	/// <summary>The render queue the batch is drawn in.</summary>
	public int renderQueue { get; set; }
}
