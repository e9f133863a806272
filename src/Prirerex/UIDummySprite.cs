using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// A widget that draws nothing; placed among NGUI widgets to give a renderer (particles etc.) their draw order and color.
	/// </summary>
	public class UIDummySprite : UIWidget
	{
	}
}
