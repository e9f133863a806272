using System;
using UnityEngine;
using Prirerex;

namespace Game
{
	/// <summary>
	/// Plays a skit script as a dialog: the skit root of the script's type is loaded, shown on a
	/// dialog parent and destroyed when the script ends or is skipped.
	/// </summary>
	public class SkitDialog : MonoBehaviour
	{
		Dialog dialog;
		SkitRoot skitRoot;
		Action endAction;

		void Awake()
		{
			this.dialog = Util.AddComponentIfNotExist<Dialog>(this.gameObject);
			this.skitRoot = Util.GetComponent<SkitRoot>(this.gameObject, true);
		}

		/// <summary>
		/// Loads what the script needs, then shows it; endaction runs once when it ends or is
		/// skipped.
		/// </summary>
		public void Show(DialogParent dialogparent, string script, Func<int, WebAPIData.MasterPrayerList> collect, Action endaction)
		{
			this.endAction = endaction;
			this.skitRoot.onSkip += this.OnSkip;
			this.dialog.Show(dialogparent);
			this.skitRoot.Ready(string.Empty, script, null, collect, () => {
				this.skitRoot.ShowStart(this.OnEnd);
			});
		}

		void OnSkip()
		{
			this.skitRoot.onSkip -= this.OnSkip;
			this.skitRoot.ShowSkip();
			this.OnEnd();
		}

		void OnEnd()
		{
			Action end = this.endAction;
			this.HideAndDestroy();
			if (end != null)
			{
				end();
			}
		}

		public void HideAndDestroy()
		{
			this.endAction = null;
			if (this.skitRoot != null)
			{
				this.skitRoot.onSkip -= this.OnSkip;
			}
			// dialog is null once the object is destroyed.
			if (this.dialog != null)
			{
				this.dialog.HideAndDestroy();
			}
		}

		/// <summary>
		/// Makes the skit root that fits the script (prayer or pyramid) with a dialog on it.
		/// </summary>
		public static SkitDialog MakeSkitDialogFromScript(string script)
		{
			SkitRoot root = SkitRoot.MakeSkitRoot(SkitRoot.GetScriptSkitType(script));
			return Util.AddComponentIfNotExist<SkitDialog>(root.gameObject);
		}
	}
}
