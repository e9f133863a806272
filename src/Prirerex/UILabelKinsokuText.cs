using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Shows a string in the UILabel of the same object, with line breaks by Japanese line-breaking rules.
	/// </summary>
	[RequireComponent(typeof(UILabel))]
	public class UILabelKinsokuText : MonoBehaviour
	{
		Game.KinsokuFormatter kinsokuFormatter = new Game.KinsokuFormatter();
		string mText = string.Empty;

		/// <summary>
		/// Label shown in.
		/// </summary>
		public UILabel label{
			get{
				return Util.GetComponent<UILabel>(gameObject, true);
			}
		}

		/// <summary>
		/// String shown (before line breaks are added).
		/// </summary>
		public string text{
			get{
				return mText;
			}
			set{
				mText = value;
				label.text = kinsokuFormatter.GetFormatText(label, value);
			}
		}
	}
}
