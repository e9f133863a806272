// Stand-in for NGUI (UIRoot): a plain replacement so the game's scripts run outside Unity.
using UnityEngine;

/// <summary>The top of a UI tree. Nothing is drawn, so it does no screen scaling.</summary>
public class UIRoot : MonoBehaviour
{
}
