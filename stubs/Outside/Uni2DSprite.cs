// Stand-in for the 2D sprite plug-in's component (Uni2DSprite): a holder of its vertex colour, so the game's scripts run outside Unity.
using UnityEngine;

public class Uni2DSprite : MonoBehaviour
{
	Color vertexColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

	/// <summary>
	/// The colour the sprite's vertices are tinted with (white by default).
	/// </summary>
	public Color VertexColor
	{
		get { return vertexColor; }
		set { vertexColor = value; }
	}
}
