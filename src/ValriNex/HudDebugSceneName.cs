/*
 * Shows the scene name with a "scene:" prefix; the getter returns the label text with the prefix
 * included.
 */
using Prirerex;
using UnityEngine;

namespace ValriNex
{
public class HudDebugSceneName : MonoBehaviour
{
	public string text
	{
		set
		{
			var label = Util.FindAndAddComponentIfNotExist<UILabel>(this.gameObject , "Label");
			label.text = "scene:" + value;
		}
		get
		{
			var label = Util.FindAndAddComponentIfNotExist<UILabel>(this.gameObject , "Label");
			return label.text;
		}
	}
}
}
