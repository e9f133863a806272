/*
 * Shows a single download progress dialog, with a text label and a slider, under the DialogCamera
 * object. ShowDialog with flag true creates it from a prefab, and with flag false it hides it.
 * Callers then report progress through SetPercent on the returned instance, which is null when one
 * already existed.
 */
using UnityEngine;

public class DownloadDialog : Prirerex.Dialog
{
	#region Variables
	//---------------------------------------------------
	UILabel label;
	UISlider slider;
	#endregion


	#region MonoBehaviour function
	//---------------------------------------------------
	void Start()
	{
	}

	//---------------------------------------------------
	void Update()
	{
	}
	#endregion


	#region Static function
	//---------------------------------------------------
	public static DownloadDialog ShowDialog(bool flag = true)
	{
		DownloadDialog dlg = null;

		SingleObject singleObj = SingleObject.getObject("DialogCamera");
		if (flag)
		{
			//! 多重起動を回避
			Prirerex.Dialog tmpDlg = Prirerex.Util.FindAndGetComponent<Prirerex.Dialog>(singleObj.gameObject, "DownloadDialog", false);
			if (!tmpDlg)
			{
				//! ダイアログを生成する
				GameObject obj = Prirerex.Util.ResourceInstantiate<GameObject>("UI/Dialog/DownloadDialog", true);
				obj.name = "DownloadDialog";
				dlg = Prirerex.Util.AddComponentIfNotExist<DownloadDialog>(obj);
				Prirerex.DialogParent dlgParent = Prirerex.Util.FindAndGetComponent<Prirerex.DialogParent>(singleObj.gameObject, "DialogParent", true);

				// 初期化
				dlg.Init();
				dlg.Show(dlgParent);
			}
		}
		else
		{
			DownloadDialog dlg2 = Prirerex.Util.FindAndGetComponent<DownloadDialog>(singleObj.gameObject, "DownloadDialog", false);
			if (dlg2)
				dlg2.Hide(true);
		}
		return dlg;
	}
	#endregion


	#region Local function
	//---------------------------------------------------
	/// <summary>
	/// 初期化
	/// </summary>
	void Init()
	{
		label = Prirerex.Util.FindAndGetComponent<UILabel>(this.gameObject, "Title");
		slider = Prirerex.Util.FindAndGetComponent<UISlider>(this.gameObject, "Progress Bar");

		// A new dialog therefore shows 0% and an empty bar until the first SetPercent call.
		SetPercent(0.0f);
	}
	#endregion


	#region Public function
	//---------------------------------------------------
	public void SetPercent(float per)
	{
		// per is a fraction from 0 to 1; the percent is truncated, so 0.456 shows 45%, while the
		// slider gets the raw fraction.
		label.text = string.Format("Now Loading...    {0}%", (int)(per * 100.0f));
		slider.value = per;
	}
	#endregion
}
