// Stand-in for NGUI (UIAtlas): a plain replacement so the game's scripts run outside Unity.
using UnityEngine;

/// <summary>A sprite atlas. Nothing is drawn, so it holds no sprite data.</summary>
public class UIAtlas : MonoBehaviour
{
}
